/*
 * Keys naming which secondary window to open: an action editor, add device or settings.
 */
namespace Garrolor.NotificationCenter.Config.Core;

public enum WindowEvents
{
	OpenEditActionArduinoWindow,
	OpenEditActionSoundWindow,
	OpenEditActionPacketWindow,

	OpenAddDeviceWindow,

	OpenSettingsWindow,
}
