/*
 * Backs the notification tree of products, triggers, devices and actions, and accepts actions
 * dropped onto it. Outside design mode the constructor wires the commands and mediator handlers. A
 * search filters the products and each trigger's devices, removing a device runs the owning
 * trigger's remove command, and a changed base directory clears and reloads the products. DragOver
 * decides whether an action may be copied onto a device or a trigger, and Drop then adds it. On a
 * trigger, the action joins the device with the source device's header, or a new copy of that
 * device.
 */
using System;
using System.Linq;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using GongSolutions.Wpf.DragDrop;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Commands;
using WaiMvvmToolkit.Commands;

namespace Garrolor.NotificationCenter.Config.Controls.NotificationTreeView
{
    public class NotificationTreeViewModel : ViewModelBase, IDropTarget
    {
        public IProductService ProductService { get; set; }
        public RelayCommand<NotifyAction> ActionSelectedCommand { get; set; }
        public RelayCommand TriggerSelectedCommand { get; set; }
        public RelayCommand<object> RemoveDeviceCommand { get; set; }

        public NotificationTreeViewModel(IProductService i_ProductService, IRemoveDeviceCommand i_RemoveDeviceCommand)
        {
            ProductService = i_ProductService;

            // In design mode no commands or mediator handlers are set up, so the designer only
            // sees ProductService.
            if (!IsInDesignModeStatic)
            {
                ActionSelectedCommand = new RelayCommand<NotifyAction>(i_action => { 
                    CommonMediator.NotifyColleagues(MediatorMessages.ViewActionDetail, i_action); 
                });
                
                TriggerSelectedCommand = new RelayCommand(() => {
                    CommonMediator.NotifyColleagues(MediatorMessages.ViewDevicesTree, null);
                });

                // UnLoad below only logs, so these registrations are not removed when the view
                // unloads.
                CommonMediator.Register(MediatorMessages.SearchingNotification, OnSearching);
                CommonMediator.Register(MediatorMessages.RemoveDevice, OnRemoveDevice);
                CommonMediator.Register(MediatorMessages.ChangedNotificationBaseDirectory, i_Object => OnReload(i_Object));

                RemoveDeviceCommand = i_RemoveDeviceCommand.Wire(this);
            }
        }

        private void OnSearching(object i_obj)
        {
            string searchTerm = i_obj as string;

            // A null term, a non-string message or an empty string marks every node as within the
            // filter again.
            if (string.IsNullOrEmpty(searchTerm))
            {
                TreeFilterHelper.SetIsWithinFilterForAll(ProductService.Products, true);
            }
            else
            {
                // Every product node is hidden first so that only FilterByString's matches show;
                // the term is lowercased, so searching "Lamp" filters by "lamp".
                TreeFilterHelper.SetIsWithinFilterForAll(ProductService.Products, false);        
                TreeFilterHelper.FilterByString(ProductService.Products, searchTerm.ToLowerInvariant());

                // Each trigger's device list is reset and filtered separately with the same term.
                foreach (NotifyProduct product in ProductService.Products)
                {
                    foreach (NotifyTrigger trigger in product.Triggers)
                    {
                        TreeFilterHelper.SetIsWithinFilterForAll(trigger.Devices, false);
                        TreeFilterHelper.FilterByString(trigger.Devices, searchTerm.ToLowerInvariant());
                    }
                }
            }
        }

        private void OnRemoveDevice(object i_Obj)
        {
            // Any other message payload is ignored.
            NotifyDevice deviceToBeRemoved = i_Obj as NotifyDevice;
            if (deviceToBeRemoved == null)
                return;

            foreach (NotifyProduct product in ProductService.Products)
            {
                foreach (NotifyTrigger trigger in product.Triggers)
                {
                    foreach (NotifyDevice device in trigger.Devices)
                    {
                        if (device == deviceToBeRemoved)
                        {
                            trigger.RemoveDeviceCommand.Execute(deviceToBeRemoved);
                            // Only the first trigger holding the device handles it, and returning
                            // right away keeps the loop over that trigger's devices from
                            // continuing after the command has run on it.
                            return;
                        }
                    }
                }
            }
        }

        private void OnReload(object i_Object)
        {
            // The object sent with the message is not used; Load then fills Products with a fresh
            // GetAll result.
            ProductService.Products.Clear();
            Load();
        }

        public NotificationTreeViewModel() {}

        public override void Load()
        {
            // Products is replaced as a whole rather than refilled.
            ProductService.Products = ProductService.GetAll();
            Logger.Debug("Loaded");
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }

        /// <summary>
        /// Copy is set only when a rule below allows the drop; for non-action data or other targets
        /// Effects is left unchanged.
        /// </summary>
        public void DragOver(IDropInfo i_DropInfo)
        {
            if (!(i_DropInfo.Data is NotifyAction))
                return;

            if (i_DropInfo.TargetItem is NotifyDevice)
            {
                NotifyDevice targetDevice = i_DropInfo.TargetItem as NotifyDevice;
                // The source device is the NotifyDevice view model found from the element the drag
                // started on.
                NotifyDevice sourceDevice = VisualTreeHelpers.FindParentViewModel<NotifyDevice>(i_DropInfo.DragInfo.VisualSource);
                NotifyAction sourceAction = i_DropInfo.Data as NotifyAction;

                // For example, an action from a device headed "Sound" may be copied onto another
                // "Sound" device that lacks it, but not onto a "Light" device or onto one that
                // already holds it.
                if (!targetDevice.Actions.Contains(sourceAction) && targetDevice.Header == sourceDevice.Header)
                    i_DropInfo.Effects = DragDropEffects.Copy;
            }
            else if (i_DropInfo.TargetItem is NotifyTrigger)
            {
                NotifyTrigger targetTrigger = i_DropInfo.TargetItem as NotifyTrigger;
                NotifyDevice sourceDevice = VisualTreeHelpers.FindParentViewModel<NotifyDevice>(i_DropInfo.DragInfo.VisualSource);
                NotifyAction sourceAction = i_DropInfo.Data as NotifyAction;
                // Devices are matched by header rather than by instance, because AddDeviceCopy
                // gives each trigger its own device copies.
                NotifyDevice existingDevice = targetTrigger.Devices.FirstOrDefault(x => x.Header == sourceDevice.Header);

                // With a matching device, only a missing action may be added; with none, the drop
                // is allowed because Drop will create a device copy.
                if (existingDevice != null)
                {
                    if (!existingDevice.Actions.Contains(sourceAction))
                        i_DropInfo.Effects = DragDropEffects.Copy;
                }
                else
                    i_DropInfo.Effects = DragDropEffects.Copy;
            }
        }

        /// <summary>
        /// Drop relies on the checks DragOver made and adds the action without repeating them for a
        /// device target.
        /// </summary>
        public void Drop(IDropInfo i_DropInfo)
        {
            if (!(i_DropInfo.Data is NotifyAction))
                return;

            if (i_DropInfo.TargetItem is NotifyDevice)
            {
                NotifyDevice targetDevice = i_DropInfo.TargetItem as NotifyDevice;
                NotifyAction sourceAction = i_DropInfo.Data as NotifyAction;
                // The dragged action instance itself is added, so the target device holds the same
                // object as the source device.
                targetDevice.Actions.Add(sourceAction);
            }
            else if (i_DropInfo.TargetItem is NotifyTrigger)
            {
                NotifyTrigger targetTrigger = i_DropInfo.TargetItem as NotifyTrigger;
                NotifyDevice sourceDevice = VisualTreeHelpers.FindParentViewModel<NotifyDevice>(i_DropInfo.DragInfo.VisualSource);
                NotifyAction sourceAction = i_DropInfo.Data as NotifyAction;
                // The trigger lookup repeats DragOver's match on the source device's header.
                NotifyDevice existingDevice = targetTrigger.Devices.FirstOrDefault(x => x.Header == sourceDevice.Header);

                if (existingDevice == null)
                {
                    // A trigger with no device of that header gets a new device that holds only
                    // this action.
                    AddDeviceCopy(targetTrigger, sourceDevice, sourceAction);
                }
                else
                {
                    // Otherwise the action joins the trigger's existing device of that header.
                    existingDevice.Actions.Add(sourceAction);
                }
            }
        }

        /// <summary>
        /// Puts on the trigger a copy of the device that holds only the action.
        /// </summary>
        internal static void AddDeviceCopy(NotifyTrigger i_Trigger, NotifyDevice i_Source, NotifyAction i_Action)
        {
            // We need a new instance per trigger
            if (i_Source is DeviceSound)
            {
                // A sound copy takes the header, description and test command from the source,
                // gets no edit-action command and is marked as being in the notification tree.
                DeviceSound sourceSoundDevice = i_Source as DeviceSound;
                DeviceSound newSoundDevice = new DeviceSound
                {
                    Header = sourceSoundDevice.Header,
                    Description = sourceSoundDevice.Description,
                    TestCommand = sourceSoundDevice.TestCommand,
                    EditActionCommand = null,
                    IsInNotificationTree = true
                };
                // The dropped action is added to the new device before the device is put on the
                // trigger.
                newSoundDevice.Actions.Add(i_Action);
                i_Trigger.Devices.Add(newSoundDevice);
            }
            else
            {
                // A light is copied as the light device that a trigger's Lights gathers.
                NotifyDevice newDevice = i_Source is DeviceArduino
                    ? new DeviceArduino { Header = i_Source.Header, Description = i_Source.Description, TestCommand = i_Source.TestCommand, IsInNotificationTree = true }
                    : i_Source.Clone();
                // For the Arduino branch only the header, description and test command carry over,
                // while other devices come from Clone; in both cases the dropped action is then
                // appended.
                newDevice.Actions.Add(i_Action);
                i_Trigger.Devices.Add(newDevice);
            }
        }
    }
}
