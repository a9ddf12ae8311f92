/*
 * Chooses a help topic based on which shell window is the application's main window, then opens
 * help through HelpProvider. Wire records the view model it is handed as a MainViewModel or a
 * BasicViewModel, whichever cast succeeds. It returns a relay command bound to ExecuteCommand, and
 * CanExecuteCommand always allows it to run.
 */
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Screens.BasicView;
using Garrolor.NotificationCenter.Config.Screens.MainView;
using System.Windows;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public class HelpCommand : IRelayCanExecuteCommand, IHelpCommand
    {
        public MainViewModel ViewModel { get; set; }
        private BasicViewModel _basicViewModel;

        public void ExecuteCommand()
        {
            
            if (Application.Current.MainWindow.GetType() == typeof(BasicShellWindow))
            {
                HelpProvider.HelpTopic = HelpProvider.HelpBasicUsingSetup;
                if (_basicViewModel != null)
                {
                    // Inside the basic shell, an open settings window switches the topic from the
                    // setup page to the user-settings page.
                    if (_basicViewModel.IsSettingsWindowOpen)
                    {
                        HelpProvider.HelpTopic = HelpProvider.HelpBasicConfigureUserSettings;
                    }
                }
            }
            else
            {
                HelpProvider.HelpTopic = HelpProvider.HelpUsingNotification;
            }

           // Executed replaces the topic only when its sender is a DependencyObject, so the topic
           // chosen above is the one opened here.
           HelpProvider.Executed(this, null);
        }

        public bool CanExecuteCommand()
        {
            return true;
        }

        public RelayCommand Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as MainViewModel;
            _basicViewModel = i_Vm as BasicViewModel;
            return new RelayCommand(ExecuteCommand, CanExecuteCommand);
        }
    }
}
