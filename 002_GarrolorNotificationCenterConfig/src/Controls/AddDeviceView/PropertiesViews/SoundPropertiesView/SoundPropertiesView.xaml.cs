/*
 * Pairs the add-device window's sound settings view with its view model: the view names
 * SoundPropertiesViewModel as the type its base class works with, and that view model holds the
 * DeviceSound being edited.
 */
using System;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.AddDeviceView.PropertiesViews.SoundPropertiesView
{
    /// <summary>
    /// The settings of a DeviceSound in the add device window.
    /// </summary>
    public partial class SoundPropertiesView : MvvmViewBase
    {
        public SoundPropertiesView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(SoundPropertiesViewModel);
    }

    public class SoundPropertiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Stored through the toolkit's Get and Set; this class creates no device, so it stays null
        /// until something assigns one.
        /// </summary>
        public DeviceSound Device
        {
            get { return Get(() => Device); }
            set { Set(() => Device, value); }
        }
    }
}
