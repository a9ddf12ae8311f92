/*
 * xUnit builds a new instance of this class for each test, so the constructor lays fresh data
 * every time, while the container and its registrations stay from the shared fixture. The stores
 * are resolved in field initializers, which run after xUnit has built the fixture. Each test
 * resolves the view models it needs, acts through their commands, properties or the stores, then
 * checks the stores in memory or reads the saved files back. Where a test resolves a view model
 * and drops it, the resolve stays ahead of the step under test.
 */
using System.Linq;
using System.Threading.Tasks;
using Garrolor.NotificationCenter.Config.Controls.ActionsTreeView;
using Garrolor.NotificationCenter.Config.Controls.NotificationTreeView;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Method;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using Garrolor.NotificationCenter.Config.Screens.MainView;
using GenericDeviceLibrary;
using Microsoft.Practices.Unity;
using NotificationServiceLibrary;
using WaiMvvmToolkit;
using Xunit;

namespace NotificationCenter.Tests
{
    /// <summary>
    /// 002's jobs through its own view models and stores, resolved from the container as its views
    /// resolve them.
    /// </summary>
    [Collection("Config")]
    public class ConfigJobsTests
    {
        private readonly ConfigFixture _fixture;
        /// <summary>
        /// Whether these are the instances the view models get depends on the lifetime each
        /// interface was registered with.
        /// </summary>
        private readonly IDeviceService _devices = IoC.UnityContainer.Resolve<IDeviceService>();
        private readonly IProductService _products = IoC.UnityContainer.Resolve<IProductService>();

        public ConfigJobsTests(ConfigFixture i_Fixture)
        {
            _fixture = i_Fixture;
            _fixture.LayData();
        }

        /// <summary>
        /// Single throws when no device or more than one has the name.
        /// </summary>
        private NotifyDevice Device(string i_Name) => _devices.Devices.Single(i_D => i_D.Name == i_Name);

        /// <summary>
        /// Read anew on each access, so it follows the current product list.
        /// </summary>
        private NotifyTrigger Ready => _products.Products.Single().Triggers.Single(i_T => i_T.ID == ConfigFixture.ReadyEventId);

        /// <summary>
        /// Reads the device file from disk, apart from the stores in memory.
        /// </summary>
        private static GenericDeviceCollection SavedDevices(NotificationService i_Service)
        {
            var saved = new GenericDeviceCollection();
            saved.Load(i_Service.DeviceActionFullFileName);
            return saved;
        }

        [Fact]
        public void SearchingDeviceOutputsLeavesTheMatchingActionsAndTheirDevices()
        {
            var main = IoC.UnityContainer.Resolve<MainViewModel>();
            IoC.UnityContainer.Resolve<ActionsTreeViewModel>().Load();

            // Uppercase "FLASHING" is expected to match the description "Red flashing", so the
            // search ignores case; Lights passes through its one matching action, and Panel has
            // none.
            main.SearchingStringInOutputs = "FLASHING";

            Assert.Equal(new[] { ConfigFixture.RedFlashTag }, Device("Lights").Actions.Where(i_A => i_A.IsWithinFilter).Select(i_A => i_A.TagName));
            Assert.True(Device("Lights").IsWithinFilter);
            Assert.False(Device("Panel").IsWithinFilter);

            // A null parameter reaches the command's delegate as default(T).
            main.ClearSearchingOutputsCommand.Execute(null);

            Assert.All(_devices.Devices.SelectMany(i_D => i_D.Actions), i_A => Assert.True(i_A.IsWithinFilter));
            Assert.True(Device("Panel").IsWithinFilter);
        }

        [Fact]
        public void SearchingNotificationsLeavesTheMatchingTriggers()
        {
            var main = IoC.UnityContainer.Resolve<MainViewModel>();
            IoC.UnityContainer.Resolve<NotificationTreeViewModel>();
            _fixture.Load(_devices, _products);
            // The trigger that is not Ready is Running, compared by reference.
            NotifyTrigger running = _products.Products.Single().Triggers.Single(i_T => i_T != Ready);

            // Lowercase "running" is expected to match the name MachineRunning.
            main.SearchingStringInNotification = "running";

            Assert.True(_products.Products.Single().IsWithinFilter);
            Assert.True(running.IsWithinFilter);
            Assert.False(Ready.IsWithinFilter);

            main.ClearSearchingNotificationCommand.Execute(null);

            Assert.True(Ready.IsWithinFilter);
            // Clearing is expected to restore the devices and actions under a trigger too, not
            // only the trigger.
            Assert.All(Ready.Devices, i_D => Assert.True(i_D.IsWithinFilter));
            Assert.All(Ready.Devices.SelectMany(i_D => i_D.Actions), i_A => Assert.True(i_A.IsWithinFilter));
        }

        [Fact]
        public void RemovingAnActionFromADeviceRemovesItsCopiesAndSavesTheDevices()
        {
            IoC.UnityContainer.Resolve<MainViewModel>();
            IoC.UnityContainer.Resolve<NotificationTreeViewModel>();
            _fixture.Load(_devices, _products);
            NotifyDevice lights = Device("Lights");

            // Ready's copy of the lights holds this same action object, and the whole copy is
            // expected to leave Ready, not just the action; the file keeps the other two outputs
            // in order.
            lights.RemoveActionCommand.Execute(lights.Actions.Single(i_A => i_A.TagName == ConfigFixture.RedTag));

            Assert.Equal(new[] { "Panel" }, Ready.Devices.Select(i_D => i_D.Name));
            Assert.Equal(new[] { ConfigFixture.RedFlashTag, ConfigFixture.GreenTag },
                         SavedDevices(_fixture.Service).DeviceList.Single(i_D => i_D.Name == "Lights").Outputs.Select(i_O => i_O.TagName));
        }

        [Fact]
        public void RemoveDeviceRefusesADeviceWithActionsAndRemovesAnEmptyOneEverywhere()
        {
            var tree = IoC.UnityContainer.Resolve<ActionsTreeViewModel>();
            _fixture.Load(_devices, _products);
            NotifyDevice panel = Device("Panel");

            // Refused while the panel still has its Reset action; once emptied it is expected to
            // go from the store, from Ready and from both saved files.
            Assert.False(tree.RemoveDeviceCommand.CanExecute(panel));
            panel.Actions.Clear();
            tree.RemoveDeviceCommand.Execute(panel);

            Assert.DoesNotContain(panel, _devices.Devices);
            Assert.Equal(new[] { "Lights" }, Ready.Devices.Select(i_D => i_D.Name));
            NotificationService service = _fixture.Service;
            Assert.True(service.Load());
            Assert.Equal(new[] { "Lights" }, service.DeviceCollection.DeviceList.Select(i_D => i_D.Name));
            Assert.Equal(new[] { ConfigFixture.RedTag }, service.NotificationItemsMgr.NotificationList.Single().DeviceOutput);
        }

        [Fact]
        public void ProductsSaveEachTriggerWithDevicesAsANotificationOfItsActionTags()
        {
            _fixture.Load(_devices, _products);
            NotificationService service = _fixture.Service;
            Assert.True(service.Load());
            // Homing is the advanced event, added straight through the service so the product save
            // must keep it.
            service.NotificationItemsMgr.NotificationList.Add(new NotificationItem { Event = service.NotifyApp.Events.Single(i_E => i_E.AdvancedEvent), DeviceOutput = { ConfigFixture.GreenTag } });
            service.Save();

            _products.SaveAll();

            Assert.True(service.Load());
            NotificationItem item = Assert.Single(service.NotificationItemsMgr.NotificationList, i_N => !i_N.Event.AdvancedEvent);
            Assert.Equal(ConfigFixture.ReadyEventId, item.Event.ID);
            Assert.Equal(ConfigFixture.ProductId, item.Event.ParentApp);
            // Tags follow Ready's device order from Load, lights then panel; Running has no
            // devices and so gets no notification.
            Assert.Equal(new[] { ConfigFixture.RedTag, "Reset" }, item.DeviceOutput);
            Assert.Equal(new[] { ConfigFixture.GreenTag }, service.NotificationItemsMgr.NotificationList.Single(i_N => i_N.Event.AdvancedEvent).DeviceOutput);
        }

        [Fact]
        public void AProductsEventsWrittenBackReplaceItsTriggersAndNoneLeaveItHidden()
        {
            _fixture.Load(_devices, _products);
            NotifyProduct product = _products.Products.Single();

            // Writing Events back to itself is expected to give the same two triggers in order,
            // with no trigger for Homing.
            product.Events = product.Events;

            Assert.Equal(new[] { ConfigFixture.ReadyEventId, ConfigFixture.RunningEventId }, product.Triggers.Select(i_T => i_T.ID));

            product.Events = null;

            Assert.False(product.HasVisibleChildren);
        }

        [Fact]
        public async Task TestingAnActionSendsItFromTheSavedDevices()
        {
            // Listening starts first so the port is known before it is written to the panel and
            // saved.
            Task<string> received = GenericDeviceServiceTests.Listen(out int port);
            _fixture.Load(_devices, _products);
            var panel = (DeviceTcp)Device("Panel");
            panel.Port = port;
            _devices.SaveAll();

            // What NotifyDevice.DoTest does past its message box, which needs WPF.
            var service = new GenericDeviceService.GenericDeviceService();
            // The device service reads the file SaveAll wrote, so the new port reaches it only
            // through disk.
            Assert.True(service.LoadDeviceOutputDefinitions($@"{_fixture.DataFolder}\DeviceAndAction\DEFAULT.DeviceActions.XML"));
            Assert.True(service.SendDeviceOutput(panel.Actions.Single().TagName));

            // The await ends only when the sender closes its connection.
            Assert.Equal("RESET", await received);
        }

        [Fact]
        public void LightsGatherTheActionsOfTheRS232Devices()
        {
            _fixture.Load(_devices, _products);
            // Panel is added first to show that its TCP actions are left out and the order of
            // devices does not matter here.
            var trigger = new NotifyTrigger();

            trigger.Devices.Add(Device("Panel"));
            trigger.Devices.Add(Device("Lights"));

            Assert.Equal(Device("Lights").Actions, trigger.Lights);
        }

        [Fact]
        public void LoadingAndSavingTheDevicesKeepsTheActionsDescriptions()
        {
            // Two rounds check that a loaded description survives being saved and loaded again.
            for (int i = 0; i < 2; i++)
            {
                _fixture.Load(_devices, _products);
                _devices.SaveAll();
            }

            Assert.Equal("Red", SavedDevices(_fixture.Service).DeviceList.Single(i_D => i_D.Name == "Lights").Outputs.Single(i_O => i_O.TagName == ConfigFixture.RedTag).Description);
        }

        [Fact]
        public void AStringWithNoResourceFallsBackMarkedWithAsterisks()
        {
            // A missing id returns the fallback wrapped in asterisks unless the last argument
            // turns the marking off.
            Assert.Equal("*Red*", StringVerbosityEngine.GetString("NO-SUCH-ID", "Action_Description", "Red"));
            Assert.Equal("Red", StringVerbosityEngine.GetString("NO-SUCH-ID", "Action_Description", "Red", false));
        }
    }
}
