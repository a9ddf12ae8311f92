/*
 * Backs a dialog that edits one NotifyAction in place. Assigning SelectedArduino snapshots the
 * action's header, description and output, so edits can go straight to the action while Cancel can
 * still undo them. Done clears IsNew and saves every device through the device service. Cancel
 * either hands a never-kept action to the mediator for removal or writes the snapshot back. Both
 * then close whichever application window is active.
 */
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Microsoft.Practices.Unity;
using System.Linq;
using System.Windows;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Controls.EditArduinoView
{
    public class EditArduinoViewModel : ViewModelBase
    {
        public NotifyAction SelectedArduino
        {
            get => Get<NotifyAction>();
            set
            {
                Set(value);

                if (value == null) return;

                TemporaryHeader = value.Header;
                TemporaryDescription = value.Description;
                TemporaryOutput = value.Output;
            }
        }

        /// <summary>
        /// These snapshot values raise no change notification, and within this class only Cancel
        /// reads them back.
        /// </summary>
        public string TemporaryHeader { get; set; }

        public string TemporaryDescription { get; set; }

        public string TemporaryOutput { get; set; }

        public RelayCommand DoneCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }

        public EditArduinoViewModel(IDeviceService i_DeviceService)
        {
            DoneCommand = new RelayCommand(() =>
                {
                    SelectedArduino.IsNew = false;

                    i_DeviceService.SaveAll();
                    Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                    window?.Close();
                });

            CancelCommand = new RelayCommand(() =>
            {
                // A new action has nothing to restore, so the action and its parent go to the
                // mediator's RemovedAction listeners instead.
                if (SelectedArduino.IsNew)
                    IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.RemovedAction, new object[] { SelectedArduino.Parent, SelectedArduino });
                else
                {
                    SelectedArduino.Header = TemporaryHeader;
                    SelectedArduino.Description = TemporaryDescription;
                    SelectedArduino.Output = TemporaryOutput;
                }

                Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
                window?.Close();
            });
        }

        /// <summary>
        /// Leaves both commands null. The design-time subclass is built through this constructor.
        /// </summary>
        public EditArduinoViewModel()
        {
         
        }

        public override void Load()
        {
            Logger.Debug("Loaded");
            // Starts with a blank action, which also snapshots blank values until another action
            // is assigned.
            SelectedArduino = new NotifyAction();
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }
    }
}
