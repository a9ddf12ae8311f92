/*
 * Message keys sent through the mediator, grouped into closing, navigation and search, action
 * changes, drag targets, saving, settings, theme and updates.
 */
namespace Garrolor.NotificationCenter.Config.Core;

public enum MediatorMessages
{
	CloseWindow,
	SaveAndCloseWindow,

	ViewActionDetail,
	ViewDevicesTree,
	EmptyDeviceView,
	AddingNewDevice,
	SearchingNotification,
	SearchingDeviceOutputs,

	AddedAction,
	RemovedAction,

	EvaluateDropTargets,
	RemoveDevice,

	ChangedNotificationBaseDirectory,

	SaveDeviceAndAction,

	BasicDetailsViewLoad,
	CloseSettingsWindow,
 
	ThemeChanged,

	CheckForUpdates
}
