/*
 * The two selectable colour themes, held in IUserPreferences.WindowTheme.
 */
namespace Garrolor.NotificationCenter.Config.Core.Settings;

public enum ThemeType
{
	Dark,
	Light
}
