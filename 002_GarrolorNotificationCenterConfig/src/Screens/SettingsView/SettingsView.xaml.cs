/*
 * Code-behind for the settings view, which builds its XAML content and tells the MVVM base to pair
 * the view with SettingsViewModel.
 */
using Garrolor.NotificationCenter.Config.Core.Settings;
using Garrolor.NotificationCenter.Config.Core.Utils;
using NotificationServiceLibrary;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;


namespace Garrolor.NotificationCenter.Config.Screens.SettingsView
{
  public partial class SettingsView : MvvmViewBase
  {
    #region ctor

    public SettingsView()
    {
      InitializeComponent();
    }

    protected override System.Type GetViewModelType()
    {
      return typeof(SettingsViewModel);
    } 
    #endregion
  }
}
