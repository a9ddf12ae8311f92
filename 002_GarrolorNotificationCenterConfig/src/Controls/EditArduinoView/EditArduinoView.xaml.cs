/*
 * Code-behind for the action-editing window. It builds its XAML content, passes false to the
 * MvvmWindowViewBase constructor, and reports EditArduinoViewModel as its view model type.
 */
using System;
using System.Windows;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.EditArduinoView
{
    /// <summary>
    ///     Interaction logic for EditArduinoView.xaml
    /// </summary>
    public partial class EditArduinoView : MvvmWindowViewBase
    {
        public EditArduinoView() : base(false)
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(EditArduinoViewModel);
        }
    }
}
