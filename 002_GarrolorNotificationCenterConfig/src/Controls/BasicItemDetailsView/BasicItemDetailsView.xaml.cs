/*
 * Code-behind for a WPF view. It builds the view's XAML content and, by overriding
 * GetViewModelType for its MvvmViewBase base class, reports BasicItemDetailsViewModel as the view
 * model type.
 */
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Properties;
using System;
using System.Windows;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Controls.BasicItemDetailsView
{
    /// <summary>
    /// Interaction logic for BasicItemDetailsView.xaml
    /// </summary>
    public partial class BasicItemDetailsView : MvvmViewBase
    {
        public BasicItemDetailsView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType()
        {
            return typeof(BasicItemDetailsViewModel);
        }
    }
}
