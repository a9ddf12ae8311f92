/*
 * Keeps the main window's position, size and state, plus a theme, a language and a product id, and
 * persists them through an XML-backed settings library. The constructor sets up that library and
 * then loads, so every property holds either a stored value or a default from the start.
 * UpdateFromWindow copies a window's current values in and saves at once. RestoreWindow pushes the
 * loaded values back onto a window.
 */
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using NLog;

using System;
using System.Windows;
using Cannoli.UniversalSettings;
using Cannoli.UniversalSettings.Interfaces;

namespace Garrolor.NotificationCenter.Config.Core.Settings
{
    public class UserPreferences : IUserPreferences
    {
        #region Constructors

        public UserPreferences()
        {
            // The provider must be installed before Load, because Load and Save both go through
            // the static settings API that this call configures.
            Cannoli.UniversalSettings.Settings.Intialize(new XmlSettingsProvider
            {
                Repository = new LocalRepository(null, Scope.Smart)
            });

            Load();
        }

        #endregion

        #region Properties

        public double WindowTop { get; set; }
        public double WindowLeft { get; set; }
        public double WindowHeight { get; set; }
        public double WindowWidth { get; set; }

        public int CurrentProductId { get; set; }

        public WindowState WindowState { get; set; }
        public ThemeType WindowTheme { get; set; }

        public string CurrentLanguage { get; set; }
        #endregion

        #region Methods
        
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Load()
        {
            Logger.Trace("Loading User Preferences");
            try
            {
                Cannoli.UniversalSettings.Settings.Load();
            }
            catch (Exception ex)
            {
                // A failed load is only logged. The finally block still runs, so each property
                // falls back to its default: a 1024 by 768 window at 100,100 in Normal state,
                // product 800, Dark theme and "en".
                Logger.ErrorException(ex.Message, ex);
            }
            finally
            {
                WindowTop = Convert.ToDouble(Cannoli.UniversalSettings.Settings.Get("WindowTop", 100));
                WindowLeft = Convert.ToDouble(Cannoli.UniversalSettings.Settings.Get("WindowLeft", 100));
                WindowHeight = Convert.ToDouble(Cannoli.UniversalSettings.Settings.Get("WindowHeight", 768));
                WindowWidth = Convert.ToDouble(Cannoli.UniversalSettings.Settings.Get("WindowWidth", 1024));
                // The state is converted through an int, so both a stored numeric value and the
                // enum default map back to a WindowState.
                WindowState = (WindowState)Convert.ToInt32(Cannoli.UniversalSettings.Settings.Get("WindowState", WindowState.Normal));
                CurrentProductId = Cannoli.UniversalSettings.Settings.Get("CurrentProductId", 800);
                WindowTheme = Cannoli.UniversalSettings.Settings.Get("WindowTheme", ThemeType.Dark);
                CurrentLanguage = Cannoli.UniversalSettings.Settings.Get("CurrentLanguage", "en");

                Logger.Trace(string.Format("Top {0}, Left {1}, Height {2}, Width {3} State {4} ProductType {5}\n",
                WindowTop, WindowLeft, WindowHeight, WindowWidth, WindowState, CurrentProductId));
            }
        }

        public void Save()
        {
            Logger.Trace("Saving User Preferences");

            // Geometry is written only in Normal state. While the window is maximized, the store
            // keeps the last normal bounds.
            if (WindowState == WindowState.Normal)
            {
                Cannoli.UniversalSettings.Settings.Set(() => WindowTop);
                Cannoli.UniversalSettings.Settings.Set(() => WindowLeft);
                Cannoli.UniversalSettings.Settings.Set(() => WindowHeight);
                Cannoli.UniversalSettings.Settings.Set(() => WindowWidth);
            }
            Cannoli.UniversalSettings.Settings.Set(() => WindowState);
            Cannoli.UniversalSettings.Settings.Set(() => CurrentProductId);
            Cannoli.UniversalSettings.Settings.Set(() => WindowTheme);
            Cannoli.UniversalSettings.Settings.Set(() => CurrentLanguage);

            Logger.Trace(string.Format("Top {0}, Left {1}, Height {2}, Width {3} State {4} ProductType {5}\n",
                WindowTop, WindowLeft, WindowHeight, WindowWidth, WindowState, CurrentProductId));
            Cannoli.UniversalSettings.Settings.Save();
        }

        public void RestoreWindow(Window i_Window)
        {
            if (i_Window != null)
            {
                i_Window.Top = WindowTop;
                i_Window.Left = WindowLeft;
                i_Window.Height = WindowHeight;
                i_Window.Width = WindowWidth;
                // The state is applied after the bounds, so a window restored as Maximized still
                // gets the saved normal bounds assigned first.
                i_Window.WindowState = WindowState;
            }
        }

        public void UpdateFromWindow(Window i_Window)
        {
            if (i_Window != null)
            {
                // Same rule as Save: only a window in Normal state updates the stored bounds.
                if (i_Window.WindowState == WindowState.Normal)
                {
                    WindowTop = i_Window.Top;
                    WindowLeft = i_Window.Left;
                    WindowHeight = i_Window.Height;
                    WindowWidth = i_Window.Width;
                }

                // Minimized is never stored, so a window closed while minimized reopens in its
                // previous Normal or Maximized state.
                if (i_Window.WindowState != WindowState.Minimized)
                {
                    WindowState = i_Window.WindowState;
                }

                // Every call writes the whole preference set to the store, not just the window
                // values.
                Save();
            }
        }
        #endregion
    }
}
