/*
 * Settings view model for the designer; the parameterless base constructor leaves preferences,
 * service and theme commands unset.
 */
using Garrolor.NotificationCenter.Config.Core.Settings;

namespace Garrolor.NotificationCenter.Config.Screens.SettingsView.Design
{
  public class DesignSettingsViewModel : SettingsViewModel
  {
    public DesignSettingsViewModel()
    {
      
    }
  }
}
