/*
 * Hosts GenericDeviceService in a ServiceHost on a localhost http address and calls it through a
 * client channel: loads the definitions file and sends the tag given on the command line.
 * Usage: GenericDeviceServiceHost <definitions file> <tag> [address]
 */
using System;
using System.ServiceModel;

namespace GenericDeviceService.Example
{
    public static class Program
    {
        public static int Main(string[] i_Args)
        {
            if (i_Args.Length < 2)
            {
                Console.Error.WriteLine("Usage: GenericDeviceServiceHost <definitions file> <tag> [address]");
                return 2;
            }

            var address = new Uri(i_Args.Length > 2 ? i_Args[2] : "http://localhost:8733/GenericDeviceService");

            using (var host = new ServiceHost(typeof(GenericDeviceService), address))
            {
                host.AddServiceEndpoint(typeof(IGenericDeviceService), new BasicHttpBinding(), string.Empty);
                host.Open();

                var factory = new ChannelFactory<IGenericDeviceService>(new BasicHttpBinding(), new EndpointAddress(address));
                IGenericDeviceService client = factory.CreateChannel();

                Console.WriteLine("LoadDeviceOutputDefinitions: " + client.LoadDeviceOutputDefinitions(i_Args[0]));
                Console.WriteLine("SendDeviceOutput: " + client.SendDeviceOutput(i_Args[1]));

                factory.Close();
                host.Close();
            }

            return 0;
        }
    }
}
