/*
 * Runs the configuration tool as a single tray-resident instance. The constructor first looks for
 * another running copy. Unless the command line carries InternalRestart, it brings that copy's
 * window forward and shuts down before any handlers are attached. Otherwise startup registers
 * two-way AutoMapper maps, applies the saved language, registers the preferences in the Unity
 * container, adds the tray icon and resolves the mediator that the tray commands and the restart
 * path use to ask for an update check. Restart launches a fresh copy with InternalRestart so that
 * it passes the single-instance check while this one exits.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using AutoMapper;
using GenericDeviceLibrary;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Core.Settings;
using Garrolor.NotificationCenter.Config.Properties;
using Microsoft.Practices.Unity;
using NLog;
using NotificationServiceLibrary;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Interfaces;
using Application = System.Windows.Application;
using ContextMenu = System.Windows.Forms.ContextMenu;
using MenuItem = System.Windows.Forms.MenuItem;
using MessageBox = System.Windows.MessageBox;

namespace Garrolor.NotificationCenter.Config
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        private static readonly Logger Logger =
            LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static so the tray click handlers and App_Exit share it; it stays null until
        /// SetupTrayIcon runs.
        /// </summary>
        private static NotifyIcon _notifyIcon;

        /// <summary>
        /// Set at the end of OnStartup; ShowConfigWindow and ShowWindowOnInternalRestart
        /// dereference it, so they rely on startup having finished.
        /// </summary>
        private static IMediator Mediator { get; set; }

        /// <summary>
        /// Its CurrentLanguage picks the culture in OnStartup, and this same instance is registered
        /// in the container as IUserPreferences.
        /// </summary>
        private readonly UserPreferences _userPreferences =
            new UserPreferences();

        public App()
        {
            // Returning here leaves a duplicate copy with no startup, exception or exit handlers,
            // so all it does is shut down.
            if (HandledExistingProcess())
                return;
            Startup += OnStartup;
            // This handler and the one on Current are attached to the same application. This one
            // logs the top exception; the next one shows it, logs the whole inner chain, marks it
            // handled and ends the app with exit code 1.
            DispatcherUnhandledException
                += (i_Sender, i_Args) =>
                   {
                       Logger.Fatal(i_Args.Exception.Message,
                                    i_Args.Exception);
                   };
            Current.DispatcherUnhandledException +=
                (i_Sender, i_Args) =>
                {
                    MessageBox.Show(i_Args.Exception.Message);
                    var args = new UnhandledExceptionEventArgs(
                        i_Args.Exception, true);
                    CatchUnhandledException(args);
                    i_Args.Handled = true;
                    Shutdown(1);
                };
            Exit += App_Exit;
        }

        private static string GetProcessName()
        {
            return Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// The count includes this process, so a value above 1 means another copy with the same
        /// name is running.
        /// </summary>
        private static bool HasMultipleProcesses()
        {
            return Process.GetProcessesByName(GetProcessName()).Length > 1;
        }

        private static void ActivateOriginalProcessWindow()
        {
            Process thisProcess = Process.GetCurrentProcess();
            // The first other copy is taken; the current process is excluded by its Id. None is
            // left when the other copy has exited meanwhile.
            Process otherProcess =
                Process.GetProcessesByName(GetProcessName()).
                    FirstOrDefault(i_Process => i_Process.Id != thisProcess.Id);
            if (otherProcess == null)
                return;

            //try Process.MainWindowHandle, works if the process was started from a GUI
            IntPtr windowHandle = otherProcess.MainWindowHandle;
            // MainWindowHandle is zero when the other copy has no visible main window, as happens
            // while it sits hidden in the tray, so a handle found by process Id is used instead.
            if (windowHandle != IntPtr.Zero)
            {
                NativeMethods.ShowWindow(windowHandle,
                                         NativeMethods.SW.Restore);
                NativeMethods.SetForegroundWindow(windowHandle);
            }
            else
            {
                windowHandle = NativeMethods.GetWindowHandle(otherProcess.Id);

                NativeMethods.ShowWindow(windowHandle,
                                         NativeMethods.SW.Show);
                NativeMethods.SendMessage(windowHandle, 0x0018, IntPtr.Zero,
                                          new IntPtr(3));
            }
        }

        private static bool HandledExistingProcess()
        {
            Logger.Trace("Checking processes");
            // A copy started by Restart must pass this check, because the old copy is still alive
            // when the new one runs it.
            if (HasMultipleProcesses() && !IsInternalRestart())
            {
                ActivateOriginalProcessWindow();
                Logger.Trace("Application already running, shutting down");
                Current.Shutdown();
                return true;
            }
            return false;
        }

        private static ContextMenu CreateContextMenu()
        {
            var open = new MenuItem(Config.Properties.Resources.TrayRunner_Open_Menu);
            open.Click += (i_Sender, i_Args) => ShowConfigWindow();
            // Index fixes the menu order: Open first, Exit second.
            open.Index = 0;
            var close = new MenuItem(Config.Properties.Resources.TrayRunner_Exit_Menu);
            // Shutdown raises Exit, where App_Exit hides the icon.
            close.Click += (i_Sender, i_Args) =>
                           Current.Shutdown();
            close.Index = 1;

            return new ContextMenu
            {
                MenuItems = { open, close },
            };
        }

        private static void SetupTrayIcon()
        {
            _notifyIcon = new NotifyIcon
            {
                Icon = Config.Properties.Resources.TrayIcon,
                ContextMenu = CreateContextMenu(),
                Visible = true,
                Text = Config.Properties.Resources.TrayRunner_Tooltip_Description
            };
            _notifyIcon.DoubleClick += (i_Sender, i_Args) => ShowConfigWindow();
        }

        private static void ShowConfigWindow()
        {
            // The main window is hidden rather than closed while in the tray, so opening it means
            // making it visible and restoring it from a minimized state.
            Current.MainWindow.Visibility = Visibility.Visible;
            Current.MainWindow.WindowState = WindowState.Normal;
            Current.MainWindow.Activate();
            Mediator.NotifyColleagues(MediatorMessages.CheckForUpdates);
        }

        private static void App_Exit(object i_Sender, EventArgs i_EventArgs)
        {
            // This copy's icon is hidden, also when a restarted copy is already running.
            if (_notifyIcon != null)
                _notifyIcon.Visible = false;
        }

        private void OnStartup(object i_Sender, StartupEventArgs i_StartupEventArgs)
        {
            Logger.Trace("Startup, creating maps");
            // Each pair is mapped both ways, so the library types and the config models can
            // convert to and from each other.
            Mapper.CreateMap<GenericOutput, NotifyAction>();
            Mapper.CreateMap<NotifyAction, GenericOutput>();
            Mapper.CreateMap<GenericDeviceRS232, DeviceArduino>();
            Mapper.CreateMap<GenericDeviceSound, DeviceSound>();
            Mapper.CreateMap<GenericDeviceTCP, DeviceTcp>();
            Mapper.CreateMap<DeviceArduino, GenericDeviceRS232>();
            Mapper.CreateMap<DeviceSound, GenericDeviceSound>();
            Mapper.CreateMap<DeviceTcp, GenericDeviceTCP>();
            Mapper.CreateMap<NotificationAppEvent, NotifyTrigger>();
            Mapper.CreateMap<NotifyTrigger, NotificationAppEvent>();
            Mapper.CreateMap<NotificationApplication, NotifyProduct>();
            Mapper.CreateMap<NotifyProduct, NotificationApplication>();
            
            Logger.Trace("Loading culture");
            // Drops cached resource sets so that strings are looked up again for the culture set
            // below.
            Config.Properties.Resources.ResourceManager.ReleaseAllResources();
            var culture = new CultureInfo(_userPreferences.CurrentLanguage);
            Config.Properties.Resources.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
            Logger.Trace("Initializing Unity core");
            var core = new WaiMvvmCore(new WaiMvvmCoreSettings()
            {
                IsLazyViewModelLoading = false,
            });

            // Registers this exact instance, so resolving IUserPreferences from the container
            // returns the object whose language was applied above.
            IoC.UnityContainer.RegisterInstance<IUserPreferences>(
                _userPreferences);
            Logger.Trace("Setting up TrayIcon");
            SetupTrayIcon();
            // Resolved last; the tray handlers read it only when clicked.
            Mediator = IoC.UnityContainer.Resolve<IMediator>();
        }

        internal static void Restart()
        {
            // Builds the executable path from the assembly folder and the process name, so folder
            // C:\App and name Config give C:\App\Config.exe. If that file is missing, nothing
            // happens and the app keeps running.
            string path = Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location) + "\\" +
                          GetProcessName() + ".exe";
            if (!File.Exists(path))
                return;
            // The InternalRestart argument lets the new copy skip the single-instance check and
            // show its window at once.
            Process.Start(path, "InternalRestart");
            Current.Shutdown();
        }

        private static bool IsInternalRestart()
        {
            // Matches the argument exactly and case-sensitively, unlike the advanced switch, which
            // ignores case.
            return Environment.GetCommandLineArgs()
                              .FirstOrDefault(
                                  i_X => String.Compare(
                                      "InternalRestart",
                                      i_X,
                                      StringComparison.InvariantCulture) == 0) !=
                   null;
        }

        internal static void ShowWindowOnInternalRestart()
        {
            // A restarted copy shows its window and asks for an update check; a normal start hides
            // the window so the app begins in the tray.
            if (IsInternalRestart())
            {
                Logger.Trace("Internal Restart - Showing Window Immediately");
                Current.MainWindow.Visibility = Visibility.Visible;
                Mediator.NotifyColleagues(MediatorMessages.CheckForUpdates);
            }
            else
            {
                Current.MainWindow.Visibility = Visibility.Hidden;
            }
        }

        private void CatchUnhandledException(UnhandledExceptionEventArgs i_Args)
        {
            var exception = i_Args.ExceptionObject as Exception;
            // Walks from the outer exception to the innermost, writing one Fatal entry for each,
            // so a wrapper with one inner exception gives two entries.
            while (exception != null)
            {
                Logger.Fatal(exception.Message, exception);
                exception = exception.InnerException;
            }
            exception = i_Args.ExceptionObject as Exception;
            // Environment.StackTrace is the stack of this handler, not the stack of the exception.
            if(exception != null)
                Logger.Trace(" App UnHandeld exception: {0}", Environment.StackTrace);
        }

        /// <summary>
        ///     Catches any startup setup. We use this to determine if this is an advanced app or not.
        /// </summary>
        private void App_OnStartup(object i_Sender, StartupEventArgs i_E)
        {
            Logger.Trace("App_Startup on platform " + ApplicationService.GetPlatform());
            var args = Environment.GetCommandLineArgs();
            // Defaults to the basic window. Setting StartupUri here replaces the ShellWindow.xaml
            // given in App.xaml, because WPF opens the startup URI after the Startup handlers run.
            StartupUri = new Uri("/BasicShellWindow.xaml", UriKind.Relative);
            // Any argument equal to advanced, ignoring case, selects the full ShellWindow.
            if (args.FirstOrDefault(i_X => string.Compare("advanced", i_X, StringComparison.CurrentCultureIgnoreCase) == 0) != null)
            {
                StartupUri = new Uri("/ShellWindow.xaml", UriKind.Relative);
            }
            Logger.Trace("UI set to " + StartupUri);
        }
    }
}
