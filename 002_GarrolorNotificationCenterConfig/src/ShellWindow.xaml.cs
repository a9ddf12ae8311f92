/*
 * Main window base for ShellWindow, wired through the Unity container. Outside design mode it
 * listens for CloseWindow on the mediator, registers itself as IShellWindow, and takes a resolved
 * ShellWindowViewModel as DataContext. Window placement is restored from user preferences after
 * the XAML is built and saved again on closing. There the close is cancelled and the window is
 * only hidden.
 */
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Properties;
using Microsoft.Practices.Unity;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Utils;

  namespace Garrolor.NotificationCenter.Config
{
  /// <summary>
  /// The main window of either mode; ShellWindow and BasicShellWindow differ only in their XAML.
  /// </summary>
  public class ShellWindowBase : Window, IShellWindow
  {
    #region ctor

    protected ShellWindowBase()
    {
      // In the designer none of this runs, so _userPreferences stays null and the null-conditional
      // calls below do nothing.
      if (!DynamicViewModelBase.IsInDesignModeStatic)
      {
        Loaded += OnLoaded;
        Closing += OnClosing;

        IoC.UnityContainer.Resolve<IMediator>().Register<MediatorMessages>(MediatorMessages.CloseWindow, (i_O) => { this.Close(); });

        IoC.UnityContainer.RegisterInstance(typeof(IShellWindow), this);

        DataContext = IoC.UnityContainer.Resolve<ShellWindowViewModel>();
        _userPreferences = IoC.UnityContainer.Resolve<IUserPreferences>();
      }

      ((IComponentConnector)this).InitializeComponent();

      // Restoring must follow InitializeComponent so it can override the XAML's size and position.
      _userPreferences?.RestoreWindow(this);

      Title = MainTitle;
    }
    #endregion

    #region Methods
    private void OnLoaded(object i_Sender, RoutedEventArgs i_RoutedEventArgs)
    {
      App.ShowWindowOnInternalRestart();
    }

    private void OnClosing(object i_Sender, CancelEventArgs i_E)
    {
      _userPreferences?.UpdateFromWindow(this);

      // Closing is always cancelled, so even the CloseWindow handler's Close only hides the
      // window.
      i_E.Cancel = true;
      Visibility = Visibility.Hidden;
    }
    #endregion
    
    #region Properties
    public string MainTitle
    {
      get
      {
        string title = Properties.Resources.MainWindowTitle;
        // Administrators get the administrator string appended to the title after a space.
        if (Security.IsAdmin)
        {
          title = string.Format("{0} {1}", Properties.Resources.MainWindowTitle, Properties.Resources.String_Administrator);
        }

        return title;
      }
    }

    #endregion

    #region Fields


    private readonly IUserPreferences _userPreferences;

    #endregion
  }

  public partial class ShellWindow : ShellWindowBase
  {
  }
}
