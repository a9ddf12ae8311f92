/*
 * Tests a light action: ExecuteCommand passes the selected light action to the selected light
 * device's DoTest, and Wire stores the details view model that both methods read.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands
{
    public class TestLightCommand : IRelayCanExecuteCommand, ITestLightCommand
    {
        #region Public Properties

        public BasicItemDetailsViewModel ViewModel { get; set; }

        #endregion

        #region IRelayCanExecuteCommand Implementation

        public void ExecuteCommand()
        {
            // Relies on CanExecuteCommand having checked that both selections are set.
            ViewModel.SelectedNotifyDeviceLight.DoTest(ViewModel.SelectedNotifyLightAction);
        }

        public bool CanExecuteCommand()
        {
            // Enabled only with a view model, a selected light device and a selected light action.
            return ViewModel != null && ViewModel.SelectedNotifyDeviceLight != null &&
                   ViewModel.SelectedNotifyLightAction != null;
        }

        public RelayCommand Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as BasicItemDetailsViewModel;
            return new RelayCommand(ExecuteCommand, CanExecuteCommand);
        }

        #endregion
    }
}
