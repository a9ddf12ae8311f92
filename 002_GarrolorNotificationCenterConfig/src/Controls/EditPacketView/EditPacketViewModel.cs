/*
 * Edits one action in place while keeping a snapshot that can undo the edits. Setting
 * SelectedPacket copies the action's header, description and output into the temporary fields.
 * Done clears the action's new flag, saves everything through the device service and closes the
 * active window. Cancel asks the mediator to remove an action that is still new from its parent,
 * or otherwise writes the snapshot back onto the action, and then closes the window.
 */
using System.Linq;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Interfaces;

namespace Garrolor.NotificationCenter.Config.Controls.EditPacketView
{
    public class EditPacketViewModel : ViewModelBase
    {
        public NotifyAction SelectedPacket
        {
            get { return Get<NotifyAction>("SelectedPacket"); }
            // The snapshot is taken only for a non-null action; assigning null keeps the earlier
            // temporary values.
            set
            {
                Set(value, "SelectedPacket");
                
                if(value == null)
                    return;

                TemporaryHeader = value.Header;
                TemporaryDescription = value.Description;
                TemporaryOutput = value.Output;
             }
        }

        public string TemporaryHeader { get; set; }
        public string TemporaryDescription { get; set; }
        public string TemporaryOutput { get; set; }
        
        public RelayCommand DoneCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public EditPacketViewModel(IDeviceService i_DeviceService)
        {
            DoneCommand = new RelayCommand(() =>
            {
                // Once the action is no longer new, a later Cancel restores its fields instead of
                // removing it.
                SelectedPacket.IsNew = false;
                i_DeviceService.SaveAll();

                // Close the window when clicking on a button instead
                var window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                // With no active window nothing is closed, but the save above has already run.
                if (window != null)
                    window.Close();
            }
            );
        
            CancelCommand = new RelayCommand(() =>
            {
                if (SelectedPacket.IsNew)
                {
                    // A cancelled new action is dropped again; the message carries the parent
                    // first and then the action.
                    IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.RemovedAction, new object[] {SelectedPacket.Parent, SelectedPacket});
                }
                else
                {
                    // Writes back the values captured when this action was selected, which undoes
                    // edits made to it since then.
                    SelectedPacket.Header = TemporaryHeader;
                    SelectedPacket.Description = TemporaryDescription;
                    SelectedPacket.Output = TemporaryOutput;
                }

                // Close the window when clicking on a button instead
                var window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                if (window != null)
                    window.Close();
            });
        }

        /// <summary>
        /// The designer constructor creates no commands, so DoneCommand and CancelCommand stay
        /// null.
        /// </summary>
        public EditPacketViewModel()
        {
        } // Designer

        public override void Load()
        {
            Logger.Debug("Loaded");
            // Starting with an empty action also resets the temporary snapshot through the
            // SelectedPacket setter.
            SelectedPacket = new NotifyAction();
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }
    }
}
