/*
 * Stand-in for the MVVM toolkit (not the real one): the view bases. Outside a designer the
 * constructor resolves the view model named by GetViewModelType from the container and makes it
 * the DataContext. Its Load runs at once, or on Loaded when loading is lazy; UnLoad runs on
 * Unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit.Interfaces;

namespace WaiMvvmToolkit.Base
{
    public class MvvmViewBase : UserControl
    {
        public MvvmViewBase()
        {
            ViewModelBinder.Bind(this, GetViewModelType(), WaiMvvmCore.Settings.IsLazyViewModelLoading);
        }

        protected virtual Type GetViewModelType()
        {
            return null;
        }
    }

    public class MvvmWindowViewBase : Window
    {
        public MvvmWindowViewBase(bool i_IsLazyViewModelLoading)
        {
            ViewModelBinder.Bind(this, GetViewModelType(), i_IsLazyViewModelLoading);
        }

        protected virtual Type GetViewModelType()
        {
            return null;
        }
    }

    internal static class ViewModelBinder
    {
        internal static void Bind(FrameworkElement i_View, Type i_ViewModelType, bool i_IsLazy)
        {
            if (DesignerProperties.GetIsInDesignMode(i_View))
            {
                MvvmViewModelBase.IsInDesignModeStatic = true;
                return;
            }

            if (i_ViewModelType == null)
            {
                return;
            }

            i_View.DataContext = IoC.UnityContainer.Resolve(i_ViewModelType);
            if (!(i_View.DataContext is IViewStatusAware viewModel))
            {
                return;
            }

            if (i_IsLazy)
            {
                i_View.Loaded += (i_S, i_E) => viewModel.Load();
            }
            else
            {
                viewModel.Load();
            }

            i_View.Unloaded += (i_S, i_E) => viewModel.UnLoad();
        }
    }
}
