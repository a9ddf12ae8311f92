/*
 * The window that edits a sound; it builds its XAML and names EditSoundViewModel as its view model
 * type for the toolkit base.
 */
using System;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.EditSoundView
{
    public partial class EditSoundView : MvvmWindowViewBase
    {
        public EditSoundView() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(EditSoundViewModel);
    }
}
