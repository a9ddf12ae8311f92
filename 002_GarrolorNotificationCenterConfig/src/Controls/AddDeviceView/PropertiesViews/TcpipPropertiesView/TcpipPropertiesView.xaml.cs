/*
 * Pairs the add-device window's TCP/IP settings view with its view model: the view names
 * TcpipPropertiesViewModel as the type its base class works with, and that view model holds the
 * DeviceTcp being edited.
 */
using System;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Model.Device;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.AddDeviceView.PropertiesViews.TcpipPropertiesView
{
    /// <summary>
    /// The settings of a DeviceTcp in the add device window.
    /// </summary>
    public partial class TcpipPropertiesView : MvvmViewBase
    {
        public TcpipPropertiesView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(TcpipPropertiesViewModel);
    }

    public class TcpipPropertiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Stored through the toolkit's Get and Set; this class creates no device, so it stays null
        /// until something assigns one.
        /// </summary>
        public DeviceTcp Device
        {
            get { return Get(() => Device); }
            set { Set(() => Device, value); }
        }
    }
}
