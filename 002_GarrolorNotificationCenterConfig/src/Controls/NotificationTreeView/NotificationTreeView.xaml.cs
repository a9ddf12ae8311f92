/*
 * The control that hosts the notification tree: it builds its XAML and names
 * NotificationTreeViewModel as its view model type for the toolkit base. The tree's commands,
 * search filtering and drop handling live in that view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Service;
using Garrolor.NotificationCenter.Config.Controls.ActionsTreeView.Commands;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit.Base;

namespace Garrolor.NotificationCenter.Config.Controls.NotificationTreeView
{
    public partial class NotificationTreeView : MvvmViewBase
    {
        public NotificationTreeView()
        {
            InitializeComponent();
        }

        protected override Type GetViewModelType() => typeof(NotificationTreeViewModel);
    }
}
