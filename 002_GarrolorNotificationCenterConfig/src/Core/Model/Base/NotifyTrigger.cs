/*
 * Represents one trigger node in the filterable configuration tree and owns the notification
 * devices attached to it. Its sound and light action lists are derived from those devices when
 * read: sounds come from the first sound device, while lights are merged from every Arduino device
 * and rebuilt only when the device count changes. The selected sound and light default lazily to
 * the first available action. Removing a device through the command also broadcasts a save request
 * over the mediator, and HumanizeStrings replaces the display text with resource strings keyed by
 * the trigger's ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Method;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Unity;
using NotificationServiceLibrary;

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    /// <summary>
    /// In other software I'e worked on, the underlying storage class for the app
    /// technically becomes the "app". Originally I just had this class
    /// inherit the app class and then abstracted the functionality that differentiates
    /// the <c>NotifyApplication</c> and <c>NotifyTrigger</c> into separate 
    /// disjoint classes. Since I need to implement IDragTarget, I thought I should share
    /// the logic too. Since <c>NotifyTrigger</c>an eventual leaf in the tree, 
    /// The greatest manifestation of this is the fact that NotifyDevice implements
    /// HasVisibleChildren in a slightly different way because the children are not leaves.
    /// </summary>
    public class NotifyTrigger : ExpandableItem, INotificationAppEvent, IDragTarget
    {
        /// <summary>
        /// Selected sound; it is filled from Sounds on first read and kept afterwards until the
        /// setter replaces it.
        /// </summary>
        private NotifyAction _sound;
        /// <summary>
        /// Devices.Count at the last Lights rebuild. It starts at 0, so no rebuild happens while
        /// Devices is empty.
        /// </summary>
        private int _deviceCount;
        private NotifyAction _light;
        public bool IsACompatibleDragTarget
        {
            get { return Get(() => IsACompatibleDragTarget); }
            set { Set(() => IsACompatibleDragTarget, value); }
        }
        public ObservableCollection<NotifyDevice> Devices
        {
            get { return Get(() => Devices); }
            set { Set(() => Devices, value); }
        }

        [DependsUpon("Devices.Count")]
        public ObservableCollection<NotifyAction> Sounds
        {
            get
            {
                if (Devices == null)
                {
                    return Get(() => Sounds);
                }

                // Every read stores the first sound device's Actions through the setter, so Sounds
                // becomes null when no sound device is present.
                var soundDevice = Devices.FirstOrDefault(x => x is Device.DeviceSound);
                Sounds = soundDevice?.Actions;
                return Get(() => Sounds);
            }
            set { Set(() => Sounds, value); }
        }

        [DependsUpon("Sounds.Count")]
        public NotifyAction Sound
        {
            get
            {
                if (Sounds == null)
                {
                    return null;
                }
                if (_sound == null)
                {
                    _sound = Sounds?.FirstOrDefault();
                }
                return _sound;
            }
            set
            {
                // Change notification is raised only when a different reference is assigned.
                if (_sound == value) return;
                _sound = value;
                RaisePropertyChanged("Sound");
            }
        }

        [DependsUpon("Devices.Count")]
        public ObservableCollection<NotifyAction> Lights
        {
            get
            {
                if (Devices == null)
                {
                    return Get(() => Lights);
                }

                // With two Arduino devices holding 2 and 3 actions, Lights becomes a new
                // collection of 5 actions in device order.
                if (_deviceCount != Devices.Count)
                {
                    var lights = new ObservableCollection<NotifyAction>();
                    var lightDevices = Devices.Where(x => x is Device.DeviceArduino);

                    foreach (NotifyDevice lightDevice in lightDevices)
                    {
                        lights.AddRange(lightDevice.Actions);
                    }

                    Lights = lights;
                    _deviceCount = Devices.Count;
                }



                return Get(() => Lights);
            }
            set { Set(() => Lights, value); }
        }

        [DependsUpon("Lights.Count")]
        public NotifyAction Light
        {
            get
            {
                if (Lights == null)
                {
                    return null;
                }

                // As with Sound, the first light is picked once and kept even if Lights is rebuilt
                // later.
                if (_light == null)
                {
                    _light = Lights?.FirstOrDefault();
                }

                return _light;
            }
            set
            {
                if (_light == value) return;
                _light = value;
                RaisePropertyChanged("Light");
            }
        }

        public RelayCommand<NotifyDevice> RemoveDeviceCommand { get; set; }


        [DependsUpon("IsWithinFilter")]
        [DependsUpon("Devices.Count")]
        public bool HasVisibleChildren
        {
            // An empty device list gives false; otherwise at least one device must report visible
            // children.
            get { return Devices.Count > 0 && Devices.Any(x => x.HasVisibleChildren); }
        }

        public override IEnumerable<IFilterable> Children
        {
            // Hands out the Devices collection itself as this node's children.
            get { return Devices; }
        }

        public NotifyTrigger()
        {
            // Devices is created here because HasVisibleChildren, Lights and DoRemove read it
            // without a null check.
            Devices = new ObservableCollection<NotifyDevice>();
            RemoveDeviceCommand = new RelayCommand<NotifyDevice>(DoRemove);
        }

        private void DoRemove(NotifyDevice i_Device)
        {
            Devices.Remove(i_Device);
            // After each removal, the mediator from the container is asked to save devices and
            // actions, with no payload.
            WaiMvvmToolkit.IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(MediatorMessages.SaveDeviceAndAction, null);
        }

        public Guid ID
        {
            get { return Get(() => ID); }
            set { Set(() => ID, value); }
        }

        public string Name
        {
            // Name reads and writes the stored Header value, so the two always match.
            get { return Get(() => Header); }
            set { Set(() => Header, value); }
        }

        public bool AdvancedEvent
        {
            get { return Get(() => AdvancedEvent); }
            set { Set(() => AdvancedEvent, value); }
        }

        public string Category
        {
            get { return Get(() => Category); }
            set { Set(() => Category, value); }
        }

        /// <summary>
        /// Plain auto-property, so unlike the other properties it raises no change notification.
        /// </summary>
        public Guid ParentApp { get; set; }

        public void HumanizeStrings()
        {
            // Description and Category are set before Header, so the Name fallbacks still see the
            // original header. A missing category resource yields "*Unknown*".
            Description = StringVerbosityEngine.GetString(ID, "Description", Name);
            Category = StringVerbosityEngine.GetString(ID, "Category", "Unknown");
            Header = StringVerbosityEngine.GetString(ID, "Name", Name);
        }
    }
}
