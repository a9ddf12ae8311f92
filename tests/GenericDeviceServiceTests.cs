/*
 * Checks the device service on its own, apart from the config stores. Each test gets a new
 * instance with its own temporary folder path, and Dispose deletes that folder, which must exist
 * by then. Listen, shared with the config tests, plays the TCP device.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using GenericDeviceLibrary;
using Xunit;

namespace NotificationCenter.Tests
{
    public class GenericDeviceServiceTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Listens on a loopback port of its own; the task gives what one client sent.
        /// </summary>
        internal static Task<string> Listen(out int o_Port)
        {
            // Port 0 lets the system choose a free port, read back after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            o_Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The task accepts one client and reads until it closes, then stops the listener to
            // free the port; if nothing connects, it never completes and an awaiting test waits.
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                {
                    string received = reader.ReadToEnd();
                    listener.Stop();
                    return received;
                }
            });
        }

        [Fact]
        public async Task LoadsDefinitionsAndSendsAnOutputToItsDevice()
        {
            Task<string> received = Listen(out int port);
            string file = Path.Combine(_folder, "DeviceAndAction", "DEFAULT.DeviceActions.XML");
            var collection = new GenericDeviceCollection();
            var device = new GenericDeviceTCP { Name = "Lamp", Address = "127.0.0.1", Port = port };
            device.Outputs.Add(new GenericOutput { TagName = "Hello", Output = "HELLO-TEXT" });
            collection.DeviceList.Add(device);
            collection.Save(file);
            var service = new GenericDeviceService.GenericDeviceService();

            Assert.True(service.LoadDeviceOutputDefinitions(file));
            // An unknown tag is expected to return false without connecting, so the one accepted
            // connection is the Hello send.
            Assert.False(service.SendDeviceOutput("Unknown"));
            Assert.True(service.SendDeviceOutput("Hello"));
            Assert.Equal("HELLO-TEXT", await received);
        }

        [Fact]
        public void AMalformedFileLoadsNothingToSend()
        {
            Directory.CreateDirectory(_folder);
            string file = Path.Combine(_folder, "Broken.XML");
            // The XML breaks off inside an element, so loading is expected to fail and leave
            // nothing to send.
            File.WriteAllText(file, "<Devices><Device DeviceType=\"TCP\"");
            var service = new GenericDeviceService.GenericDeviceService();

            Assert.False(service.LoadDeviceOutputDefinitions(file));
            Assert.False(service.SendDeviceOutput("Hello"));
        }
    }
}
