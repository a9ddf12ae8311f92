using System;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.UserSettingsView
{
    /// <summary>
    /// The settings window of the advanced mode, opened by MainView.
    /// </summary>
    public partial class UserSettingsWindow : MvvmWindowViewBase
    {
        public UserSettingsWindow() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(UserSettingsViewModel);
    }
}
