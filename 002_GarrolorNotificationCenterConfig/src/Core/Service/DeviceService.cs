/*
 * Converts between the UI's NotifyDevice models and the GenericDeviceCollection stored under the
 * install data path. GetAll loads the DEFAULT device file and maps each stored device to
 * DeviceArduino, DeviceSound or DeviceTcp according to its DeviceType, and each of its outputs to
 * a NotifyAction. SaveAll walks the Devices collection in the opposite direction and writes a
 * single collection file. Both directions use the static AutoMapper Mapper, so the maps for these
 * types have to be configured before either method runs. Devices of any other type are dropped on
 * both load and save.
 */
using AutoMapper;
using GenericDeviceLibrary;
using GarrolorUpdater.Extensions;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using NotificationServiceLibrary;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace Garrolor.NotificationCenter.Config.Core.Service
{
    public class DeviceService : ViewModelBase, IDeviceService
    {
        /// <summary>
        /// The collection SaveAll writes. GetAll returns a new collection and does not assign it
        /// here, so callers must set this property themselves.
        /// </summary>
        public ObservableCollection<NotifyDevice> Devices
        {
            get => Get<ObservableCollection<NotifyDevice>>();
            set => Set(value);
        }

        public void SaveAll()
        {
            // Devices built while the store loads ask for a save before there is a store to save.
            if (Devices == null)
            {
                return;
            }

            // The target file is built from a fixed subfolder and file name, not from the
            // NotificationService properties that GetAll uses. With an install path P it becomes
            // P\DeviceAndAction\DEFAULT.DeviceActions.XML.
            string path = RegistryHelper.InstallDataPath;
            string complete = $"{path}\\DeviceAndAction\\DEFAULT.DeviceActions.XML";
            // The collection is rebuilt from scratch on every save. The one passed to Save
            // therefore holds exactly the mappable devices currently in Devices, in list order.
            GenericDeviceCollection genericDeviceCol = new GenericDeviceCollection();

            foreach(NotifyDevice notifyDevice in Devices)
            {
                GenericDevice genericDevice = null;


                // There is no default branch. A device whose DeviceType is none of these three
                // leaves genericDevice null and is skipped below, along with its actions.
                switch (notifyDevice.DeviceType)
                {
                    case GenericDeviceType.Sound:
                        genericDevice = Mapper.Map<GenericDeviceSound>(notifyDevice);
                        break;
                    case GenericDeviceType.RS232:
                        genericDevice = Mapper.Map<GenericDeviceRS232>(notifyDevice);
                        break;
                    case GenericDeviceType.TCP:
                        genericDevice = Mapper.Map<GenericDeviceTCP>(notifyDevice);
                        break;
                }

                if (genericDevice != null)
                {
                    // Each action becomes one GenericOutput, appended in Actions order after the
                    // device-level fields have been mapped.
                    foreach (NotifyAction notifyAction in notifyDevice.Actions)
                    {
                        GenericOutput genericOutput = Mapper.Map<GenericOutput>(notifyAction);
                        genericDevice.Outputs.Add(genericOutput);
                    }

                    genericDeviceCol.DeviceList.Add(genericDevice);
                }
            }

            // Reached even when Devices is empty, in which case an empty collection is saved.
            genericDeviceCol.Save(complete);
        }

        public ObservableCollection<NotifyDevice> GetAll()
        {
            string path = RegistryHelper.InstallDataPath;
            // NotificationService supplies the device folder and file names relative to the
            // install data path.
            NotificationService ns = new NotificationService(path);
            string complete = $"{path}\\{ns.DeviceDirectory}";

            ObservableCollection<NotifyDevice> devices = new ObservableCollection<NotifyDevice>();

            // Ensures the device folder exists before any file in it is loaded.
            if (!Directory.Exists(complete))
            {
                Directory.CreateDirectory(complete);
            }

            // DEFAULT is the same base name SaveAll puts in its file name. It is assigned before
            // DeviceActionFullFileName is read on the next line.
            ns.DeviceActionBaseFileName = "DEFAULT";

            string deviceAndActionComplete = ns.DeviceActionFullFileName;

            GenericDeviceCollection gdc = new GenericDeviceCollection();
            gdc.Load(deviceAndActionComplete);

            foreach (GenericDevice device in gdc.DeviceList)
            {
                NotifyDevice notifyDev = null;

                // Mirrors SaveAll's switch: RS232 gives DeviceArduino, Sound gives DeviceSound and
                // TCP gives DeviceTcp. Any other type yields null and is left out of the result.
                switch (device.DeviceType)
                {
                    case GenericDeviceType.RS232:
                        notifyDev = Mapper.Map<DeviceArduino>(device);
                        break;

                    case GenericDeviceType.Sound:
                        notifyDev = Mapper.Map<DeviceSound>(device);
                        break;

                    case GenericDeviceType.TCP:
                        notifyDev = Mapper.Map<DeviceTcp>(device);
                        break;
                }

                if (notifyDev != null)
                {
                    foreach (GenericOutput output in device.Outputs)
                    {
                        NotifyAction action = Mapper.Map<NotifyAction>(output);
                        // Each action is humanized with its owning device's type before being
                        // attached to that device.
                        action.HumanizeStrings(notifyDev.DeviceType);
                        notifyDev.Actions.Add(action);
                    }

                    devices.Add(notifyDev);
                }
            }

            // A new collection is returned each call; Devices is not changed here.
            return devices;
        }

        /// <summary>
        /// Static sample data built in memory and never read from disk. It holds two DeviceArduino
        /// entries with three actions each, plus one DeviceSound and one DeviceTcp with one action
        /// each.
        /// </summary>
        public static ObservableCollection<NotifyDevice> DesignData
        {
            get
            {
                return new ObservableCollection<NotifyDevice>()
                {
                    new DeviceArduino()
                    {
                        Description = "Local RS232 port connected to an Arduino board with two sets of LEDs",
                        Header = "RS232 Left Arduino",
                        Actions = new ObservableCollection<NotifyAction>()
                        {
                            new NotifyAction()
                            {
                                Header = "BlueLight-2_On",
                                Description = "Turn on - Blue Light 2",
                                Output = "y"
                            },
                            new NotifyAction()
                            {
                                Header = "RedLight-2_On",
                                Description = "Turn on - Red Light 2",
                                Output = "w"
                            },
                            new NotifyAction()
                            {
                                Header = "Flash-All_On",
                                Description = "Turn on - Flash All Lights",
                                Output = "n"
                            }
                        }
                    },

                    new DeviceArduino()
                    {
                        Description = "Local RS232 port connected to an Arduino board with two sets of LEDs",
                        Header = "RS232 Right Arduino",
                        Actions = new ObservableCollection<NotifyAction>()
                        {
                            new NotifyAction()
                            {
                                Header = "BlueLight-1_On",
                                Description = "Turn on - Blue Light 1",
                                Output = "t"
                            },
                            new NotifyAction()
                            {
                                Header = "RedLight-1_On",
                                Description = "Turn on - Red Light 1",
                                Output = "q"
                            },
                            new NotifyAction()
                            {
                                Header = "Flash-All_On",
                                Description = "Turn on - Flash All Lights",
                                Output = "n"
                            }
                        }
                    },

                    new DeviceSound()
                    {
                        Description = "The default sound device on this system. Plays either WAV or MP3.",
                        Header = "Speakers (Logitech Wireless Headset H760)",
                        Actions = new ObservableCollection<NotifyAction>()
                        {
                            new NotifyAction()
                            {
                                Header = "Bing sound",
                                Description = "This plays the Bing sound",
                                Output = @"C:\Projects\AutomationServer\CustomSolutions\GenericDevice\NotificationService\WaiMvvmServiceSetup\NotificationServiceSetup\NotificationServiceSetup\TestData\Notify.wav"
                            }
                        }
                    },

                    new DeviceTcp()
                    {
                        Header = "Main Router",
                        Description = "192.168.0.1",
                        Actions = new ObservableCollection<NotifyAction>()
                        {
                            new NotifyAction()
                            {
                                Header = "Reset Router",
                                Description = "Reset the router",
                                Output = "100101000110000101"
                            }
                        }
                    }
                };
            }
        }
    }
}
