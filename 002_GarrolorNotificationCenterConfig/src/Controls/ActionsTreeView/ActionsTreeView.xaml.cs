/*
 * Hosts a device tree whose view model, resolved through GetViewModelType, is
 * ActionsTreeViewModel. The view model keeps DeviceService.Devices current by reacting to mediator
 * messages: it appends newly added devices, filters the tree on search text and reloads when the
 * base directory changes. Load fills the list from DeviceService.GetAll and broadcasts
 * EmptyDeviceView when nothing comes back. Commands forward drop-target evaluation to the mediator
 * and handle device removal.
 */
using System;
using Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Commands;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Utils;
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Controls.ActionsTreeView
{
    /// <summary>
    ///     Interaction logic for ActionsTreeView.xaml
    /// </summary>
    public partial class ActionsTreeView : MvvmViewBase
    {
        public ActionsTreeView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof (ActionsTreeViewModel);
        }
    }

    public class ActionsTreeViewModel : ViewModelBase
    {
        #region Public Properties

        public IDeviceService DeviceService { get; set; }

        public RelayCommand<object> RemoveDeviceCommand { get; set; }

        public RelayCommand<NotifyAction> EvaluateDropTargetsCommand { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// DeviceService is assigned first because every handler registered below reads it.
        /// </summary>
        public ActionsTreeViewModel(IDeviceService i_DeviceService, IRemoveDeviceCommand i_RemoveDeviceCommand)
        {
            DeviceService = i_DeviceService;

            CommonMediator.Register(MediatorMessages.AddingNewDevice,
                i_obj =>
                {
                    // Payloads that are not a NotifyDevice are ignored.
                    var notifyDevice = i_obj as NotifyDevice;
                    if (notifyDevice != null)
                    {
                        DeviceService.Devices.Add(notifyDevice);
                    }
                });

            CommonMediator.Register(MediatorMessages.SearchingDeviceOutputs, OnSearching);

            // The payload is passed on, but Reload does not use it.
            CommonMediator.Register(MediatorMessages.ChangedNotificationBaseDirectory, i_Object => Reload(i_Object));

            // Wire returns the relay command and lets the injected command keep a reference to
            // this view model.
            RemoveDeviceCommand = i_RemoveDeviceCommand.Wire(this);

            EvaluateDropTargetsCommand = new RelayCommand<NotifyAction>(i_NotifyAction =>
            {
                CommonMediator.NotifyColleagues(MediatorMessages.EvaluateDropTargets, i_NotifyAction);
            });
        }

        private void OnSearching(object i_obj)
        {
            // A non-string payload becomes null here and is handled like an empty search.
            string searchedString = i_obj as string;
            if (string.IsNullOrEmpty(searchedString))
            {
                // Empty text marks every device as within the filter and skips FilterByString.
                TreeFilterHelper.SetIsWithinFilterForAll(DeviceService.Devices, true);
                return;
            }

            // All devices are first set outside the filter, then FilterByString gets the text
            // lower-cased with the invariant culture, so "Lamp" becomes "lamp".
            TreeFilterHelper.SetIsWithinFilterForAll(DeviceService.Devices, false);
            TreeFilterHelper.FilterByString(DeviceService.Devices, searchedString.ToLowerInvariant());
        }

        private void Reload(object i_Object)
        {
            // Clears the current collection instance before Load replaces the property with a
            // fresh GetAll result.
            DeviceService.Devices.Clear();
            Load();
        }

        /// <summary>
        /// Registers no handlers and leaves DeviceService and the commands unset; the design
        /// subclass builds on this constructor.
        /// </summary>
        public ActionsTreeViewModel()
        {
        }

        #endregion

        #region Overrides

        public override void Load()
        {
            DeviceService.Devices = DeviceService.GetAll();

            // A null or empty result raises EmptyDeviceView with no payload; the list is still
            // assigned as returned.
            if (DeviceService.Devices == null || DeviceService.Devices.Count == 0)
            {
                CommonMediator.NotifyColleagues(MediatorMessages.EmptyDeviceView, null);
            }

            Logger.Debug("Loaded");
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }

        #endregion
    }
}
