/*
 * Models a serial-port output device for the configuration UI. Its port settings, light type and
 * actions are change-notifying properties read and written through the base Get/Set helpers. The
 * constructor tags each instance as RS232, which is the value DeviceService switches on when
 * mapping it to and from the stored device collection. Both the new-action and edit-action
 * commands pass an action to whichever colleague handles OpenEditActionArduinoWindow, through the
 * mediator resolved from the Unity container.
 */
using GenericDeviceLibrary;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Microsoft.Practices.Unity;
using System;
using System.IO.Ports;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Core.Model.Device
{
    public class DeviceArduino : NotifyDevice, IGenericDeviceRS232
    {
        #region RS232 Props
        public SerialPort Port { get => Get(() => Port); set => Set(() => Port, value); }
        public string SerialPortName { get => Get(() => SerialPortName); set => Set(() => SerialPortName, value); }
        /// <summary>
        /// Text view of SerialBaud for binding. The setter parses with Convert.ToInt32, so "9600"
        /// stores 9600, a null string stores 0, and text such as "fast" throws FormatException
        /// before SerialBaud changes.
        /// </summary>
        public string SerialBaudRateText { get => Convert.ToString(SerialBaud); set => this.SerialBaud = Convert.ToInt32(value); }

        public int SerialBaud { get => Get(() => SerialBaud); set => Set(() => SerialBaud, value); }
        public Parity SerialParity { get => Get(() => SerialParity); set => Set(() => SerialParity, value); }
        public Handshake SerialHandshake { get => Get(() => SerialHandshake); set => Set(() => SerialHandshake, value); }
        public StopBits SerialStopBit { get => Get(() => SerialStopBit); set => Set(() => SerialStopBit, value); }
        /// <summary>
        /// Same text-to-int wrapper as SerialBaudRateText, applied to SerialDataBits; for example
        /// "8" stores 8.
        /// </summary>
        public string SerialDataBitsText { get => Convert.ToString(SerialDataBits); set => this.SerialDataBits = Convert.ToInt32(value); }
        public int SerialDataBits { get => Get(() => SerialDataBits); set => Set(() => SerialDataBits, value); }
        #endregion

        public string LightType { get => Get(() => LightType); set => Set(() => LightType, value); }
        public string SerialPort { get => Get(() => SerialPort); set => Set(() => SerialPort, value); }

        public DeviceArduino()
            : base()
        {
            // On save, DeviceService maps this device to GenericDeviceRS232 because DeviceType is
            // RS232.
            this.DeviceType = GenericDeviceType.RS232;
            Active = true;
        }

        public override bool CanDoTest(NotifyAction i_NotifyAction)
        {
            return true;
        }

        public override bool CanDoNew()
        {
            // Only admins may create actions, while testing and editing are allowed for anyone.
            return Security.IsAdmin;
        }

        public override void DoNew()
        {
            // The new action gets a fresh GUID string as its header, so it differs from every
            // existing header. It is also marked IsNew and points back to this device through
            // Parent.
            NotifyAction action = new NotifyAction()
            {
                Header = Guid.NewGuid().ToString(),
                Description = string.Empty,
                Output = string.Empty,
                IsNew = true,
                Parent = this,

            };

            // The action is added to Actions before the window is opened, so it is already in this
            // device's list when the window receives it.
            Actions.Add(action);

            IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(WindowEvents.OpenEditActionArduinoWindow, action);
        }

        public override bool CanDoEdit(NotifyAction i_Arg)
        {
            return true;
        }

        public override void DoEdit(NotifyAction i_NotifyAction)
        {
            IoC.UnityContainer.Resolve<IMediator>().NotifyColleagues(WindowEvents.OpenEditActionArduinoWindow, i_NotifyAction);
        }
    }
}
