/*
 * Window for adding or editing a device through AddDeviceViewModel. Picking a device type swaps in
 * the matching properties control and, in new-device mode, also creates a fresh device of that
 * type for the control to edit. Giving an existing device outside that mode sets the type from it.
 * DoneCommand adds a new device to the device service, saves and closes the active window.
 */
using System;
using System.Linq;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using WaiMvvmToolkit.Attributes;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.AddDeviceView
{
    /// <summary>
    /// Interaction logic for AddDeviceView.xaml
    /// </summary>
    public partial class AddDeviceView : MvvmWindowViewBase
    {
        public AddDeviceView() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof (AddDeviceViewModel);
        }
    }

    /// <summary>
    /// Marked transient for the container, so each resolve gets its own instance.
    /// </summary>
    [WaiMvvmIoc(Lifetime = WaiMvvmIocLifetime.Transient)]
    public class AddDeviceViewModel : ViewModelBase
    {
        #region Constructors

        public AddDeviceViewModel(Core.Interfaces.IDeviceService i_DeviceService)
        {
            DoneCommand = new WaiMvvmToolkit.Commands.RelayCommand(() =>
            {
                // With no device, nothing is added or saved, but the window still closes.
                if (AddedDevice != null)
                {
                    // In edit mode the device is saved without being added.
                    if (IsNewDeviceMode)
                    {
                        i_DeviceService.Devices.Add(AddedDevice);
                    }

                    i_DeviceService.SaveAll();
                }

                // Closes the active application window; if none is active, nothing closes.
                var window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);

                if (window != null)
                    window.Close();
            });
        }

        public AddDeviceViewModel()
        {
        }

        #endregion

        #region Public Properties

        public GenericDeviceLibrary.GenericDeviceType DeviceType
        {
            get { return Get(() => DeviceType); }
            set
            {
                Set(() => DeviceType, value);
                // Runs on every set, even with an unchanged type, so re-picking a type in
                // new-device mode replaces AddedDevice with a fresh device.
                LoadDevicePropertyControl(value);
            }
        }

        public System.Windows.Controls.UserControl DeviceProperties
        {
            get { return Get(() => DeviceProperties); }
            set { Set(() => DeviceProperties, value); }
        }

        public WaiMvvmToolkit.Commands.RelayCommand DoneCommand { get; set; }

        public NotifyDevice AddedDevice
        {
            get { return Get(() => AddedDevice); }
            set
            {
                Set(() => AddedDevice, value);
                // Set IsNewDeviceMode first. In edit mode, a non-null device sets DeviceType,
                // which loads its control; in new mode, null reloads the control, which creates a
                // new device. A non-null device in new mode comes from LoadDevicePropertyControl
                // itself, so neither branch runs and the calls do not loop.
                if(value != null && !IsNewDeviceMode)
                    DeviceType = value.DeviceType;
                else if(value == null && IsNewDeviceMode)
                    LoadDevicePropertyControl(DeviceType);
            }
        }

        public bool IsNewDeviceMode
        {
            get { return Get(() => IsNewDeviceMode); }
            set { Set(() => IsNewDeviceMode, value); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each case builds a new properties view, creates the device in new-device mode, then
        /// gives AddedDevice, cast to that case's class, to the view's DataContext view model. For
        /// example, new mode with TCP yields a TcpipPropertiesView editing a new DeviceTcp.
        /// </summary>
        private void LoadDevicePropertyControl(GenericDeviceLibrary.GenericDeviceType? i_DeviceType)
        {
            switch (i_DeviceType)
            {
                case GenericDeviceLibrary.GenericDeviceType.RS232:
                    DeviceProperties = new PropertiesViews.ArduinoPropertiesView.ArduinoPropertiesView();
                    if (IsNewDeviceMode)
                    {
                        AddedDevice = new Core.Model.Device.DeviceArduino();
                    }
                    ((PropertiesViews.ArduinoPropertiesView.ArduinoPropertiesViewModel)DeviceProperties.DataContext).Device = (Core.Model.Device.DeviceArduino)AddedDevice;
                    break;
                case GenericDeviceLibrary.GenericDeviceType.Sound:
                    DeviceProperties = new PropertiesViews.SoundPropertiesView.SoundPropertiesView();
                    if (IsNewDeviceMode)
                    {
                        AddedDevice = new Core.Model.Device.DeviceSound();
                    }
                    ((PropertiesViews.SoundPropertiesView.SoundPropertiesViewModel)DeviceProperties.DataContext).Device = (Core.Model.Device.DeviceSound)AddedDevice;
                    break;
                case GenericDeviceLibrary.GenericDeviceType.TCP:
                    DeviceProperties = new PropertiesViews.TcpipPropertiesView.TcpipPropertiesView();
                    if (IsNewDeviceMode)
                    {
                        AddedDevice = new Core.Model.Device.DeviceTcp();
                    }
                    ((PropertiesViews.TcpipPropertiesView.TcpipPropertiesViewModel)DeviceProperties.DataContext).Device = (Core.Model.Device.DeviceTcp)AddedDevice;
                    break;
                // A null or other type clears the control and leaves AddedDevice unchanged.
                default:
                    DeviceProperties = null;
                    break;
            }
        }



        #endregion

        #region Overrides

        public override void Load()
        {
            Logger.Debug("Loaded");
        }

        public override void UnLoad()
        {
            Logger.Debug("UnLoaded");
        }
        #endregion 
    }
}
