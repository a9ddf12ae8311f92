/*
 * Builds the shared setting for the tests in the "Config" collection. The constructor points the
 * InstallDataPath registry value at a fresh temporary folder and creates the AutoMapper maps. It
 * then constructs WaiMvvmCore, which fills the static IoC.UnityContainer that the tests resolve
 * from. LayData writes that folder's event and device files, and Load fills the device and product
 * stores in memory from them, so a test calls LayData before Load. Dispose undoes the registry and
 * folder changes once the collection is done.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AutoMapper;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Core.Utils;
using GenericDeviceLibrary;
using Microsoft.Win32;
using NotificationServiceLibrary;
using WaiMvvmToolkit;
using Xunit;

namespace NotificationCenter.Tests
{
    /// <summary>
    /// Joins 002's classes as App.OnStartup does (the AutoMapper maps, WaiMvvmCore with its
    /// container and mediator) over a temporary data folder that the InstallDataPath registry value
    /// points to, under a company name of the tests' own; Dispose removes both.
    /// </summary>
    public class ConfigFixture : IDisposable
    {
        public const string RedTag = "EF46C64F-E229-4872-9D25-A7E63780AECA";
        public const string RedFlashTag = "CC51FA86-240A-48EF-82B1-1A60551591E3";
        public const string GreenTag = "510911BB-7122-452E-8698-04C016764633";
        public static readonly Guid ProductId = Guid.Parse("6e73fcc8-d5ee-4a37-a637-60e059de69a7");
        public static readonly Guid ReadyEventId = Guid.Parse("14a6ff8d-a08b-4830-ba07-84d6888e3abf");
        public static readonly Guid RunningEventId = Guid.Parse("0d1ac911-f1a3-4086-a211-d7f300f2c9b5");
        public static readonly Guid HomingEventId = Guid.Parse("f413bf20-0d10-44f8-8090-88921ef88428");

        /// <summary>
        /// A new name each run keeps these registry keys apart from any real install and from other
        /// runs; Dispose deletes the subtrees under this same name.
        /// </summary>
        private readonly string _company = "Garrolor Tests " + Guid.NewGuid().ToString("N");

        public ConfigFixture()
        {
            AssemblyHelper.CompanyName = _company;
            AssemblyHelper.ProductName = "Notification Services";
            AssemblyHelper.PathLocation = typeof(RegistryHelper).Assembly.Location;
            // Only the path is chosen here; LayData creates the folder.
            DataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Version version = typeof(RegistryHelper).Assembly.GetName().Version;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey($@"SOFTWARE\Wow6432Node\{_company}\Notification Services\{version.Major}.{version.Minor}"))
            {
                key.SetValue("InstallDataPath", DataFolder);
            }

            // Each pair is mapped in both directions, so objects can go from library types to
            // model types and back.
            Mapper.CreateMap<GenericOutput, NotifyAction>();
            Mapper.CreateMap<NotifyAction, GenericOutput>();
            Mapper.CreateMap<GenericDeviceRS232, DeviceArduino>();
            Mapper.CreateMap<GenericDeviceTCP, DeviceTcp>();
            Mapper.CreateMap<DeviceArduino, GenericDeviceRS232>();
            Mapper.CreateMap<DeviceTcp, GenericDeviceTCP>();
            Mapper.CreateMap<NotificationAppEvent, NotifyTrigger>();
            Mapper.CreateMap<NotifyTrigger, NotificationAppEvent>();
            Mapper.CreateMap<NotificationApplication, NotifyProduct>();
            Mapper.CreateMap<NotifyProduct, NotificationApplication>();
            // The instance is not kept, since everything it sets is static: the settings, the
            // registered mediator and services, and the dispatcher of the thread that builds this
            // fixture.
            new WaiMvvmCore(new WaiMvvmCoreSettings());
        }

        public string DataFolder { get; }

        /// <summary>
        /// Each read builds a new service, so it carries nothing over from an earlier call; its
        /// base names match the Sample.AppEvents.XML that LayData writes.
        /// </summary>
        public NotificationService Service => new NotificationService(DataFolder) { AppEventBaseFileName = "Sample", NotificationBaseFileName = "Sample" };

        /// <summary>
        /// Lays a fresh data folder: one product with the events Ready and Running and the advanced
        /// event Homing, an RS232 device
        /// with red, red flashing and green actions, and a TCP device whose reset goes to the port.
        /// </summary>
        public void LayData(int i_Port = 1)
        {
            // Removing the folder first leaves only what this method writes, whatever an earlier
            // test saved.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }

            Directory.CreateDirectory(Path.Combine(DataFolder, "AppEvents"));
            // Only Homing carries AdvancedEvent, which the tests use to tell the advanced
            // notification apart.
            new XElement("NotificationApplication", new XAttribute("AppName", "Sample"), new XAttribute("ID", ProductId), new XAttribute("Version", "1.0"),
                new XElement("Event", new XAttribute("ID", ReadyEventId), new XAttribute("Name", "MachineReady")),
                new XElement("Event", new XAttribute("ID", RunningEventId), new XAttribute("Name", "MachineRunning")),
                new XElement("Event", new XAttribute("ID", HomingEventId), new XAttribute("Name", "MachineHomingStarted"), new XAttribute("AdvancedEvent", true)))
                .Save(Path.Combine(DataFolder, "AppEvents", "Sample.AppEvents.XML"));

            var lights = new GenericDeviceRS232 { Name = "Lights", SerialPortName = "COM1", SerialBaud = 9600, SerialDataBits = 8 };
            lights.Outputs.Add(new GenericOutput { TagName = RedTag, Output = "q", Description = "Red" });
            lights.Outputs.Add(new GenericOutput { TagName = RedFlashTag, Output = "cq", Description = "Red flashing", Continuous = true });
            lights.Outputs.Add(new GenericOutput { TagName = GreenTag, Output = "e", Description = "Green" });
            // Port 1 is only written to the file; a test that sends to the panel sets its own port
            // after Load.
            var panel = new GenericDeviceTCP { Name = "Panel", Address = "127.0.0.1", Port = i_Port };
            panel.Outputs.Add(new GenericOutput { TagName = "Reset", Output = "RESET", Description = "Reset the panel" });
            var devices = new GenericDeviceCollection();
            devices.DeviceList.Add(lights);
            devices.DeviceList.Add(panel);
            devices.Save(Service.DeviceActionFullFileName);
        }

        /// <summary>
        /// Loads the device store from the data folder and gives the product store the product,
        /// Ready holding copies, made by Clone, of the lights with red and of the panel with its
        /// reset.
        /// </summary>
        public void Load(IDeviceService i_Devices, IProductService i_Products)
        {
            // The previous list is dropped before GetAll runs.
            i_Devices.Devices = null;
            i_Devices.Devices = i_Devices.GetAll();
            var ready = new NotifyTrigger { ID = ReadyEventId, Name = "MachineReady", ParentApp = ProductId };
            foreach (NotifyDevice device in i_Devices.Devices)
            {
                NotifyDevice copy = device.Clone();
                // The copy gets the original action object itself, Red for the lights and Reset
                // for the panel; First throws for a device with neither, which LayData never
                // writes.
                copy.Actions.Add(device.Actions.First(i_A => i_A.TagName == RedTag || i_A.TagName == "Reset"));
                ready.Devices.Add(copy);
            }

            // Running gets no devices, and Homing is not made a trigger.
            i_Products.Products = new ObservableCollection<NotifyProduct>
            {
                new NotifyProduct
                {
                    AppName = "Sample",
                    ID = ProductId,
                    Version = "1.0",
                    Triggers = new ObservableCollection<NotifyTrigger>
                    {
                        ready,
                        new NotifyTrigger { ID = RunningEventId, Name = "MachineRunning", ParentApp = ProductId }
                    }
                }
            };
        }

        public void Dispose()
        {
            // With false, a key that was never made is passed over without an error; the
            // CurrentUser key goes too.
            Registry.LocalMachine.DeleteSubKeyTree($@"SOFTWARE\Wow6432Node\{_company}", false);
            Registry.CurrentUser.DeleteSubKeyTree($@"Software\{_company}", false);
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }

    /// <summary>
    /// Classes marked [Collection("Config")] share one fixture instance, and xUnit runs the tests
    /// of one collection one after another, so they never touch the data folder or the container at
    /// the same time.
    /// </summary>
    [CollectionDefinition("Config")]
    public class ConfigCollection : ICollectionFixture<ConfigFixture>
    {
    }
}
