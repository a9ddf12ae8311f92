/*
 * Loads and saves, per application, the events it raises and the device actions wired to each
 * event, using NotificationService files under the install data path. GetAll scans the app-event
 * folder for files named <name>.AppEvents.xml and loads each one. It turns every non-advanced
 * event into a NotifyTrigger and attaches only the devices and actions named in that event's
 * notification item. SaveAll reloads each product's files by AppName, removes the non-advanced
 * notification items, rebuilds them from the current triggers and saves, which leaves advanced
 * items untouched. Both directions use the static AutoMapper Mapper and a single
 * NotificationService instance whose base file names are switched per product.
 */
using AutoMapper;
using GenericDeviceLibrary;
using GarrolorUpdater.Extensions;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Properties;
using NotificationServiceLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace Garrolor.NotificationCenter.Config.Core.Service
{
    public class ProductService : ViewModelBase, IProductService
    {
        /// <summary>
        /// The collection SaveAll walks. GetAll returns a new collection without assigning it here,
        /// so callers set it themselves.
        /// </summary>
        public ObservableCollection<NotifyProduct> Products
        {
            get => Get<ObservableCollection<NotifyProduct>>();
            set => Set(value);
        }

        public void SaveAll()
        {
            // One service instance is reused for every product. Before its list is edited, its
            // base names are reassigned and Load is called for each product.
            NotificationService ns = new NotificationService(RegistryHelper.InstallDataPath);

            foreach (NotifyProduct product in Products)
            {
                // The base names come from AppName, so the AppName stored in a product's file and
                // the name part of that file's name are expected to agree; otherwise the save
                // targets a different file than the one GetAll read.
                ns.AppEventBaseFileName = product.AppName;
                ns.NotificationBaseFileName = product.AppName;
                // Loading first brings in the file's current notification items, including
                // advanced ones that the UI never turns into triggers.
                ns.Load();

                // Keeps only items whose event is advanced, because every other item is
                // regenerated below from the triggers and would otherwise be duplicated. For
                // example, a list holding advanced A and plain B and C becomes [A], and then one
                // item per current trigger with devices is appended.
                ns.NotificationItemsMgr.NotificationList.RemoveAll(i_Item => !i_Item.Event.AdvancedEvent);

                foreach (NotifyTrigger trig in product.Triggers)
                {
                    // A trigger with no devices gets no item at all, so removing every device from
                    // an event drops that event's item from the file on save.
                    if (trig.Devices.Any())
                        ns.NotificationItemsMgr.NotificationList.Add(PopulateNotificationItem(trig));
                }

                // Saves this product's edited list before the next iteration switches the base
                // names.
                ns.Save();
            }
        }

        /// <summary>
        /// Builds one notification item for a trigger. The event comes from AutoMapper, and
        /// DeviceOutput lists the Header of every action of every attached device, in device order
        /// and then action order, with duplicates kept. For a sound device with actions Ready and
        /// Error and a light device with Solid Red, DeviceOutput becomes [Ready, Error, Solid Red].
        /// GetAll later matches these strings against GenericOutput.TagName, so a link reloads only
        /// when an action's Header equals its output's TagName.
        /// </summary>
        private NotificationItem PopulateNotificationItem(NotifyTrigger trigger)
        {
            NotificationItem item = new NotificationItem()
            {
                Event = Mapper.Map<NotificationAppEvent>(trigger),
            };

            foreach (NotifyDevice device in trigger.Devices )
            {
                foreach (NotifyAction action in device.Actions)
                {
                    item.DeviceOutput.Add(action.Header);
                }
            }

            return item;
        }

        /// <summary>
        /// Builds the product list from disk: one NotifyProduct per valid app-event file and one
        /// trigger per non-advanced event. Each trigger gets the devices whose outputs are named in
        /// its matching notification item.
        /// </summary>
        public ObservableCollection<NotifyProduct> GetAll()
        {
            string path = RegistryHelper.InstallDataPath;
            ObservableCollection<NotifyProduct> products = new ObservableCollection<NotifyProduct>();
            NotificationService ns = new NotificationService(path);
            // Folder paths are the NotificationService folder names joined to the install path
            // with a backslash.
            string appEventPath = $"{path}\\{ns.AppEventDirectory}";
            string notificationPath = $"{path}\\{ns.NotificationDirectory}";

            // Both folders are created if missing. A fresh install then gives an empty folder
            // listing and an empty result instead of an exception from Directory.GetFiles.
            if (!Directory.Exists(appEventPath))
            {
                Directory.CreateDirectory(appEventPath);
            }

            if (!Directory.Exists(notificationPath))
            {
                Directory.CreateDirectory(notificationPath);
            }

            // Directory.GetFiles returns full paths, which is why the folder prefix is cut off
            // below. Files that fail the name check are skipped without any message.
            foreach (string xmlFile in Directory.GetFiles(appEventPath))
            {
                // Cuts off the folder plus the separator after it, then splits the bare file name
                // on dots. "<appEventPath>\App1.AppEvents.xml" gives ["App1", "AppEvents", "xml"],
                // while "My.App.AppEvents.xml" gives four parts and is rejected.
                string[] appEventSplit = xmlFile.Substring(appEventPath.Length+1).Split('.');

                if (appEventSplit.Any() && IsValidAppEventFile(appEventSplit))
                {
                    // The part before the first dot is the base name for both the app-event file
                    // and the notification file, so the two files must share it.
                    string match = appEventSplit[0];
                    ns.AppEventBaseFileName = match;
                    ns.NotificationBaseFileName = match;
                    // A failed load shows the service's error text and returns at once with the
                    // products gathered so far. Files later in the folder are not read.
                    if (!ns.Load())
                    {
                        MessageBox.Show(Resources.ProductService_LoadingConfig_Error + ns.ErrorInConfigFile);

                        return products;
                    }

                    // Product identity comes from the loaded file contents, not from the file
                    // name.
                    NotifyProduct notifyProduct = new NotifyProduct()
                    {
                        AppName = ns.NotifyApp.AppName,
                        ID = ns.NotifyApp.ID,
                        Version = ns.NotifyApp.Version,
                        Triggers = new ObservableCollection<NotifyTrigger>(),
                    };

                    // Events come from the loaded app file. For each event, the loaded
                    // notification items are searched in full, so the work grows with events times
                    // items.
                    foreach (NotificationAppEvent appEvent in ns.NotifyApp.Events)
                    {
                        NotifyTrigger trigger = Mapper.Map<NotifyTrigger>(appEvent);

                        // Advanced events produce no trigger and stay hidden from the UI; SaveAll
                        // keeps their notification items as they are.
                        if (!trigger.AdvancedEvent)
                        {
                            // Humanizing applies only to triggers that will be shown.
                            trigger.HumanizeStrings();

                            //check to see if any attached devices
                            foreach (NotificationItem notificationItem in ns.NotificationItemsMgr.NotificationList)
                            {
                                // An item belongs to this event only when both the event ID and
                                // the parent application ID match.
                                if (appEvent.ID == notificationItem.Event.ID)
                                {
                                    if (appEvent.ParentApp == notificationItem.Event.ParentApp)
                                    {
                                        // These are the action names written into DeviceOutput by
                                        // PopulateNotificationItem.
                                        List<string> deviceActions = notificationItem.DeviceOutput;
                                        ObservableCollection<NotifyDevice> devices = new ObservableCollection<NotifyDevice>();
                                        // Devices come from the device collection loaded with this
                                        // product. Each one is newly mapped for every matching
                                        // item, so two triggers never share a NotifyDevice object.
                                        foreach (GenericDevice device in ns.DeviceCollection.DeviceList)
                                        {
                                            NotifyDevice notifyDev = null;

                                            // Same type switch as DeviceService.GetAll. Unknown
                                            // types give null and are skipped.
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
                                                    // Every name in DeviceOutput is compared with each
                                                    // output using case-sensitive, ordinal string
                                                    // Equals. So "Ready" does not match "ready", and a
                                                    // name listed twice adds the same output twice.
                                                    foreach(string actionSearch in deviceActions)
                                                    { 
                                                        if (output.TagName.Equals(actionSearch))
                                                        {
                                                            notifyDev.Actions.Add(Mapper.Map<NotifyAction>(output));
                                                        }
                                                    }
                                                    
                                                }

                                                // A device is kept only if it ends up with at least
                                                // one action. If DeviceOutput is [Ready], only a
                                                // device with a Ready output is attached, and only
                                                // that matching output becomes one of its actions.
                                                if (notifyDev.Actions.Any())
                                                {
                                                    // Set only on devices that end up attached to a
                                                    // trigger here.
                                                    notifyDev.IsInNotificationTree = true;
                                                    devices.Add(notifyDev);
                                                }
                                            }
                                        }
                                        
                                        // Replaces the trigger's device list each time an item
                                        // matches, so if several items match the same event, the
                                        // last one wins.
                                        trigger.Devices = devices;
                                    }
                                    
                                }
                            }

                            // Every non-advanced event yields a trigger, whether or not an item
                            // matched it.
                            notifyProduct.Triggers.Add(trigger);
                        }
                    }

                    products.Add(notifyProduct);
                }
                
            }

            return products;
        }

        /// <summary>
        /// Accepts a split file name only when it has exactly three parts and, after ToUpper, the
        /// second is APPEVENTS and the third is XML. So "App1.appevents.Xml" passes, while
        /// "App1.AppEvents.xml.bak" and "App1.Events.xml" fail.
        /// </summary>
        private static bool IsValidAppEventFile(string[] appEventFile)
        {
            bool fileIsValid = true;

            if (appEventFile.Count() != 3)
            {
                fileIsValid = false;
            }
            else if (!appEventFile[1].ToUpper().Equals("APPEVENTS"))
            {
                fileIsValid = false;
            }
            else if (!appEventFile[2].ToUpper().Equals("XML"))
            {
                fileIsValid = false;
            }

            return fileIsValid;
        }

        /// <summary>
        /// Static sample data built in memory, not read from disk: one product whose fixed
        /// application GUID is the ParentApp of all its triggers. Only the first trigger carries
        /// sample devices (sound, RS232 and TCP); every other trigger has just an ID, a header and
        /// that ParentApp.
        /// </summary>
        public static ObservableCollection<NotifyProduct> DesignData
        {
            get
            {
                Guid appGuid = Guid.Parse("6e73fcc8-d5ee-4a37-a637-60e059de69a7");
                return new ObservableCollection<NotifyProduct>()
                {
                    new NotifyProduct()
                    {
                        Header = "PCDMIS",
                        ID = appGuid,
                        Version = "1.0",
                        Triggers = new ObservableCollection<NotifyTrigger>()
                        {
                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("17314b17-b327-4491-907f-840a5f015838"),
                                Header = "ResetEvent",
                                ParentApp = appGuid,
                                Devices = new ObservableCollection<NotifyDevice>()
                                {
                                    new DeviceSound()
                                    {
                                        Header = "Sound Device",
                                        Description = @"Sound Device",
                                        Actions = new ObservableCollection<NotifyAction>()
                                        {
                                            new NotifyAction()
                                            {
                                                Header = "Ready",
                                                Description = "Ready",
                                                Output = @"C:\\ProgramData\\Garrolor Metrology\\Notification Services\\Sound\\Ready.wav"
                                            },
                                            new NotifyAction()
                                            {
                                                Header = "All In",
                                                Description = "All In",
                                                Output = @"C:\\ProgramData\\Garrolor Metrology\\Notification Services\\Sound\\All_in.wav"
                                            },
                                            new NotifyAction()
                                            {
                                                Header = "Error",
                                                Description = "Error",
                                                Output = @"C:\\ProgramData\\Garrolor Metrology\\Notification Services\\Sound\\Error.wav"
                                            },
                                        }
                                    },

                                    new DeviceArduino()
                                    {
                                        Header = "Light Device",
                                        Description = @"Light Device",
                                        Actions = new ObservableCollection<NotifyAction>()
                                        {
                                            new NotifyAction()
                                            {
                                                Header = "Solid Red",
                                                Description = "Solid Red",
                                                Output = "cq"
                                            }
                                        }
                                    },

                                    new DeviceTcp()
                                    {
                                        Header = "TCP-IP Device",
                                        Description = "TCP-IP Device",
                                        Actions = new ObservableCollection<NotifyAction>()
                                        {
                                            new NotifyAction()
                                            {
                                                Header = "Reset Action",
                                                Description = "Reset",
                                                Output = "RESET"
                                            }
                                        }
                                    },
                                }
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("14a6ff8d-a08b-4830-ba07-84d6888e3abf"),
                                Header = "MachineReady",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("0d1ac911-f1a3-4086-a211-d7f300f2c9b5"),
                                Header = "MachineRunning",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("c5438f91-9a9e-4bc7-b87c-01f0b749fb5e"),
                                Header = "RunCompletedAllIn",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("e3f44e33-a1b7-43a3-bc58-19949436483d"),
                                Header = "RunCompletedSomeOut",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("0a6e3b7e-e802-495e-b1d3-2ebb30ba966f"),
                                Header = "MachineErrorMessageReceived",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("daaf5df9-b3f3-44de-a86c-4f81617f7a53"),
                                Header = "MeasurementRoutinePaused",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("c0cd194a-1537-48df-a480-6ba624fc3600"),
                                Header = "MeasurementRoutineOpened",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("f00b9545-ef1e-4bbe-a4a2-3cec6a907449"),
                                Header = "MeasurementRoutineSaved",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("4f962c37-65af-4126-acb5-b699a477ef7d"),
                                Header = "MeasurementRoutineClosed",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("13ea98b3-f08d-4376-a5b3-d03e0a84849b"),
                                Header = "ExecutionStarted",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("34a28a63-f663-4586-b920-d312051f5476"),
                                Header = "ExecutionCompleted",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("d49f39cf-f88e-44eb-8a98-4cf0f9c6414f"),
                                Header = "ExecutionDialogButtonClicked",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("a149755c-537b-414c-bd70-dd430d15cd7d"),
                                Header = "ExecutionDialogErrorMessageReceived",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("dc8b5002-27f9-4ad3-86f9-ceea4717546d"),
                                Header = "ExecutionDialogStatusMessageReceived",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("5170aaa4-7a27-4963-999f-6971a011b7f0"),
                                Header = "ExecutionStopped",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("e1beaedb-259b-4b27-a6d2-a5f949b0f139"),
                                Header = "ExecutionContinued",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("588fbb52-291b-47a4-b9fb-035226411761"),
                                Header = "ExecutionCancelled",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("db4abc24-851b-49c9-9750-70fc1bb641ba"),
                                Header = "ExecutionDialogOpened",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("27db8db8-44d7-4259-b2ec-5bab2545bbf2"),
                                Header = "ExecutionDialogClosed",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("101ffcf4-209f-4059-b72f-fd5b0163c4bc"),
                                Header = "ExecutionWaitForUserInput",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("a7c38b38-bd3f-47cf-9cab-95ad8070c732"),
                                Header = "ExecutionUserInputFinished",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("3db08287-4420-4afe-a0d3-26d72f74fe09"),
                                Header = "MessageBoxOpened",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("998e0c74-44e1-4f5b-81f4-16bd73dadf30"),
                                Header = "MessageBoxClosed",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("f413bf20-0d10-44f8-8090-88921ef88428"),
                                Header = "MachineHomingStarted",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("7a5cc2c5-60b7-4f7f-9f9e-4fde9c26d832"),
                                Header = "MachineConnected",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("cec4b1c0-4aa9-49e6-9e59-321fde8b952c"),
                                Header = "SlaveConnected",
                                ParentApp = appGuid,
                            },

                            new NotifyTrigger()
                            {
                                ID = Guid.Parse("cb25b463-111d-4aa3-9d79-c06884cdcb7c"),
                                Header = "SlaveDisconnected",
                                ParentApp = appGuid,
                            },
                        }
                    }
                };
            }
        }
    }
}
