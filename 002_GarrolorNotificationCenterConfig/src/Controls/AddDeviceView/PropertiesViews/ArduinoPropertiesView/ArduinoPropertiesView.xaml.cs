/*
 * Pairs the add-device window's Arduino settings view with its view model: the view names
 * ArduinoPropertiesViewModel as the type its base class works with, and that view model holds the
 * DeviceArduino being edited.
 */
using System;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.AddDeviceView.PropertiesViews.ArduinoPropertiesView
{
    /// <summary>
    /// The settings of a DeviceArduino in the add device window.
    /// </summary>
    public partial class ArduinoPropertiesView : MvvmViewBase
    {
        public ArduinoPropertiesView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(ArduinoPropertiesViewModel);
    }

    public class ArduinoPropertiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Stored through the toolkit's Get and Set; this class creates no device, so it stays null
        /// until something assigns one.
        /// </summary>
        public DeviceArduino Device
        {
            get { return Get(() => Device); }
            set { Set(() => Device, value); }
        }
    }
}
