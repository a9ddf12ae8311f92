/*
 * Code-behind for the basic screen; at design time it stops right after loading its XAML and wires
 * nothing. At run time it gets the shared mediator and the shell window from the Unity container.
 * It listens for one message that opens a modal sound-editing dialog owned by the shell, and
 * another that switches the layout to the details visual state. A button switches the layout back
 * to the event state. GetViewModelType names the view model bound to this view.
 */
using System;
using System.Windows;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Interfaces;

namespace Garrolor.NotificationCenter.Config.Screens.BasicView
{
    using Controls.EditSoundView;
    using Core;
    using Core.Interfaces;
    using Core.Model.Base;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Class used for Presentation of Basic View
    /// </summary>
    public partial class BasicView : MvvmViewBase
    {
        /// <summary>
        /// Constructor sets up the view
        /// </summary>
        public BasicView()
        {
            InitializeComponent();
            if (MvvmViewModelBase.IsInDesignModeStatic)
            {
                return;
            }
            IMediator commonMediator = IoC.UnityContainer.Resolve<IMediator>();
            Window shellWindow = IoC.UnityContainer.Resolve<IShellWindow>() as Window;

            commonMediator.Register<WindowEvents>(WindowEvents.OpenEditActionSoundWindow, i_O =>
            {
                EditSoundView editSoundView = new EditSoundView
                {
                    Owner = shellWindow
                };
                if (editSoundView.DataContext is EditSoundViewModel editSoundVM)
                {
                    // A payload that is not a NotifyAction reaches the dialog as null because of
                    // the as cast.
                    editSoundVM.SelectedSound = i_O as NotifyAction;
                };
                editSoundView.ShowDialog();
            });

            commonMediator.Register(MediatorMessages.BasicDetailsViewLoad, i_O => VisualStateManager.GoToElementState(LayoutRoot, "DetailsViewState", true));
            BackToEventView.Click += (i_Sender, i_E) => VisualStateManager.GoToElementState(LayoutRoot, "EventViewState", true);
        }

        /// <summary>
        /// Method which tells what kind instance of ViewModel
        /// </summary>
        /// <returns></returns>
        protected override Type GetViewModelType()
        {
            return typeof(BasicViewModel);
        }
    }
}
