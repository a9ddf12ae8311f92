/*
 * Tests a sound action: ExecuteCommand passes the selected sound action to the selected sound
 * device's DoTest, and Wire stores the details view model that both methods read.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands
{
    public class TestSoundCommand : IRelayCanExecuteCommand, ITestSoundCommand
    {
        #region Public Properties

        public BasicItemDetailsViewModel ViewModel { get; set; }

        #endregion

        #region IRelayCanExecuteCommand Implementation

        public void ExecuteCommand()
        {
            // Relies on CanExecuteCommand having checked both selections.
            ViewModel.SelectedNotifyDeviceSound.DoTest(ViewModel.SelectedNotifySoundAction);
        }

        public bool CanExecuteCommand()
        {
            // Beyond the null checks, the selected device's CanDoTest must accept the action. The
            // checks short-circuit in order, so CanDoTest is never called with a null device or
            // action.
            return ViewModel != null && ViewModel.SelectedNotifyDeviceSound != null &&
                   ViewModel.SelectedNotifySoundAction != null &&
                   ViewModel.SelectedNotifyDeviceSound.CanDoTest(ViewModel.SelectedNotifySoundAction);
        }

        public RelayCommand Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as BasicItemDetailsViewModel;
            return new RelayCommand(ExecuteCommand, CanExecuteCommand);
        }

        #endregion
    }
}
