/*
 * Holds window position, size, state, theme, language and the selected product id. Load and Save
 * move these values to and from storage.
 */
using System.Windows;

using Garrolor.NotificationCenter.Config.Core.Settings;

using WaiMvvmToolkit.Attributes;

namespace Garrolor.NotificationCenter.Config.Core.Interfaces;

[WaiMvvmIoc(Type = WaiMvvmIocType.Singelton)]
public interface IUserPreferences
{
	double WindowTop { get; set; }
	double WindowLeft { get; set; }

	double WindowHeight { get; set; }
	double WindowWidth { get; set; }

	int CurrentProductId { get; set; }

	WindowState WindowState { get; set; }

	ThemeType WindowTheme { get; set; }

	string CurrentLanguage { get; set; }

	void Load();
	void Save();

	/// <summary>
	/// RestoreWindow applies the stored values to a window, and UpdateFromWindow copies the
	/// window's current ones back.
	/// </summary>
	void RestoreWindow(Window i_Window);
	void UpdateFromWindow(Window i_Window);
}
