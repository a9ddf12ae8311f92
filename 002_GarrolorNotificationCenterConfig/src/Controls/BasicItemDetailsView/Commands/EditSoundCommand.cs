/*
 * Edits a sound action through the current trigger's first DeviceSound. ExecuteCommand passes the
 * action to that device's DoEdit, and CanExecuteCommand enables the command only when the view
 * model has a trigger containing such a device. Wire stores the view model that both methods read.
 */
using System.Linq;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView.Commands
{
    public class EditSoundCommand : IRelayCanExecuteParamCommand<NotifyAction>, IEditSoundCommand
    {
        #region Public Properties

        public BasicItemDetailsViewModel ViewModel { get; set; }

        #endregion

        #region IRelayCanExecuteCommand Implementation

        public void ExecuteCommand(NotifyAction i_SoundAction)
        {
            if (ViewModel.Trigger != null)
            {
                // Only the first sound device is used; with no trigger, or no sound device found,
                // nothing happens.
                NotifyDevice deviceSound = ViewModel.Trigger.Devices.FirstOrDefault(x => x is DeviceSound);
                if (deviceSound != null) deviceSound.DoEdit(i_SoundAction);
            }
        }

        public bool CanExecuteCommand(NotifyAction i_SoundAction)
        {
            // The action parameter is not checked; only the trigger's devices decide.
            if (ViewModel.Trigger != null)
            {
                NotifyDevice deviceSound = ViewModel.Trigger.Devices.FirstOrDefault(x => x is DeviceSound);
                if (deviceSound != null)
                {
                    return true;
                }
            }
            return false;
        }

        public RelayCommand<NotifyAction> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as BasicItemDetailsViewModel;
            return new RelayCommand<NotifyAction>(ExecuteCommand, CanExecuteCommand);
        }

        #endregion
    }
}
