/*
 * Stand-in for the generic device library (not the real one): the settings each kind of device
 * carries, implemented by the library's devices and by the configuration tool's device models.
 */
using System;
using System.IO.Ports;

namespace GenericDeviceLibrary
{
    public interface IGenericDeviceRS232
    {
        string SerialPortName { get; set; }
        int SerialBaud { get; set; }
        Parity SerialParity { get; set; }
        Handshake SerialHandshake { get; set; }
        StopBits SerialStopBit { get; set; }
        int SerialDataBits { get; set; }
    }

    public interface IGenericDeviceSound
    {
        Guid SelectedSoundDevice { get; set; }
    }

    public interface IGenericDeviceTCP
    {
        string Address { get; set; }
        int Port { get; set; }
    }
}
