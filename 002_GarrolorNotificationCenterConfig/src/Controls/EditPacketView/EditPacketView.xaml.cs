/*
 * The window that edits one action: it builds its XAML and names EditPacketViewModel as its view
 * model type for the toolkit base.
 */
using System;
using System.Windows;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.EditPacketView
{
    public partial class EditPacketView : MvvmWindowViewBase
    {
        public EditPacketView() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(EditPacketViewModel);
    }
}
