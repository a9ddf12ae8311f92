/*
 * Stand-in for the generic device library (not the real one): a network device, which connects to
 * its address and port and writes an output's text.
 */
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace GenericDeviceLibrary
{
    public class GenericDeviceTCP : GenericDevice, IGenericDeviceTCP
    {
        public GenericDeviceTCP() : base(GenericDeviceType.TCP)
        {
        }

        public string Address { get; set; }
        public int Port { get; set; }

        internal override void WriteSettings(XElement i_Element)
        {
            i_Element.Add(Attribute(nameof(Address), Address), Attribute(nameof(Port), Port));
        }

        internal override void ReadSettings(XElement i_Element)
        {
            Address = (string)i_Element.Attribute(nameof(Address));
            Port = (int)i_Element.Attribute(nameof(Port));
        }

        internal override void Send(GenericOutput i_Output, string i_DataFolder)
        {
            using (var client = new TcpClient(Address, Port))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(i_Output.Output ?? string.Empty);
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
        }
    }
}
