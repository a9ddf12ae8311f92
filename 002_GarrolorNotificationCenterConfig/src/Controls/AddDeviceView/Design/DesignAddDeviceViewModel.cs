/*
 * Design-time add-device view model that picks RS232; that setter already builds an
 * ArduinoPropertiesView, which the explicit assignment then replaces with another instance.
 */
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;

#region Using Directives

#endregion

namespace Garrolor.NotificationCenter.Config.Controls.AddDeviceView.Design
{
    public class DesignAddDeviceViewModel : AddDeviceViewModel
    {
        public DesignAddDeviceViewModel()
        {
            DeviceType = GenericDeviceLibrary.GenericDeviceType.RS232;
            DeviceProperties = new PropertiesViews.ArduinoPropertiesView.ArduinoPropertiesView();
        }
    }
}
