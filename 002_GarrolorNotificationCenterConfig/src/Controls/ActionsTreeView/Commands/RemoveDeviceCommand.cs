/*
 * Deletes a device from the configuration. For every product and trigger, it drops the trigger's
 * device entries whose Name equals the deleted device's, clearing their actions first. It then
 * removes the device itself from the device service and saves the device service, followed by the
 * product service. Wire binds the command to the tree view model and wraps ExecuteCommand and
 * CanExecuteCommand in a relay command.
 */
using System.Collections.Generic;
using System.Linq;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Commands
{
    public class RemoveDeviceCommand : IRelayCanExecuteParamCommand<object>, IRemoveDeviceCommand
    {
        private readonly IDeviceService _deviceService;
        private readonly IProductService _productService;

        #region Public Properties

        public ActionsTreeViewModel ViewModel { get; set; }

        #endregion

        #region IRelayCanExecuteCommand Implementation

        public RemoveDeviceCommand(IDeviceService i_DeviceService, IProductService i_ProductService)
        {
            _deviceService = i_DeviceService;
            _productService = i_ProductService;
        }

        public void ExecuteCommand(object i_device)
        {
            NotifyDevice deletedDevice = i_device as NotifyDevice;

            // A null or non-device parameter ends the command with nothing changed or saved.
            if (deletedDevice == null)
                return;

            foreach (NotifyProduct notifyProduct in _productService.Products)
            {
                foreach (NotifyTrigger notifyTrigger in notifyProduct.Triggers)
                {
                    List<NotifyDevice> toBeRemoved = new List<NotifyDevice>();
                    // Trigger entries are matched by Name, not by reference. Matches are collected
                    // first because the Where query enumerates notifyTrigger.Devices lazily, and
                    // removing inside it would change the collection mid-enumeration.
                    foreach (var notifyTriggerDevice in notifyTrigger.Devices.Where(device => device.Name == deletedDevice.Name))
                    {
                        if (notifyTriggerDevice.Actions.Any())
                            notifyTriggerDevice.Actions.Clear();
                        toBeRemoved.Add(notifyTriggerDevice);
                    }

                    foreach (NotifyDevice notifyDevice in toBeRemoved)
                    {
                        notifyTrigger.Devices.Remove(notifyDevice);
                    }
                    toBeRemoved.Clear();
                }
            }

            // Removal from the device list uses the passed instance itself.
            _deviceService.Devices.Remove(deletedDevice);
            _deviceService.SaveAll();
            _productService.SaveAll();
        }

        public bool CanExecuteCommand(object i_device)
        {
            NotifyDevice notifyDevice = i_device as NotifyDevice;
            // Enabled for a null or non-device parameter and for a device with no children; a
            // single child is enough to disable it.
            return notifyDevice == null || !notifyDevice.Children.Any();
        }

        public RelayCommand<object> Wire(DynamicViewModelBase i_Vm)
        {
            ViewModel = i_Vm as ActionsTreeViewModel;
            return new RelayCommand<object>(ExecuteCommand, CanExecuteCommand);
        }

        #endregion
    }
}
