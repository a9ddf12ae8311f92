/*
 * Stand-in for the generic device library (not the real one): a device on a serial port, which
 * writes an output's text to the port opened with its settings.
 */
using System.IO.Ports;
using System.Xml.Linq;

namespace GenericDeviceLibrary
{
    public class GenericDeviceRS232 : GenericDevice, IGenericDeviceRS232
    {
        public GenericDeviceRS232() : base(GenericDeviceType.RS232)
        {
        }

        public string SerialPortName { get; set; }
        public int SerialBaud { get; set; }
        public Parity SerialParity { get; set; }
        public Handshake SerialHandshake { get; set; }
        public StopBits SerialStopBit { get; set; }
        public int SerialDataBits { get; set; }

        internal override void WriteSettings(XElement i_Element)
        {
            i_Element.Add(Attribute(nameof(SerialPortName), SerialPortName), Attribute(nameof(SerialBaud), SerialBaud),
                          Attribute(nameof(SerialParity), SerialParity), Attribute(nameof(SerialHandshake), SerialHandshake),
                          Attribute(nameof(SerialStopBit), SerialStopBit), Attribute(nameof(SerialDataBits), SerialDataBits));
        }

        internal override void ReadSettings(XElement i_Element)
        {
            SerialPortName = (string)i_Element.Attribute(nameof(SerialPortName));
            SerialBaud = (int)i_Element.Attribute(nameof(SerialBaud));
            SerialParity = ReadEnum<Parity>(i_Element, nameof(SerialParity));
            SerialHandshake = ReadEnum<Handshake>(i_Element, nameof(SerialHandshake));
            SerialStopBit = ReadEnum<StopBits>(i_Element, nameof(SerialStopBit));
            SerialDataBits = (int)i_Element.Attribute(nameof(SerialDataBits));
        }

        internal override void Send(GenericOutput i_Output, string i_DataFolder)
        {
            using (var port = new SerialPort(SerialPortName, SerialBaud, SerialParity, SerialDataBits, SerialStopBit) { Handshake = SerialHandshake })
            {
                port.Open();
                port.Write(i_Output.Output);
            }
        }
    }
}
