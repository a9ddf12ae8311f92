using System.Linq;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core.Model.Base;

namespace Garrolor.NotificationCenter.Config.Controls.UserSettingsView
{
    /// <summary>
    /// Initialises when its window loads; closing, after Done or Cancel, closes that window.
    /// </summary>
    public class UserSettingsViewModel : UserSettingsViewModelBase
    {
        public override void OnClose()
        {
            Window window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
            window?.Close();
        }
    }
}
