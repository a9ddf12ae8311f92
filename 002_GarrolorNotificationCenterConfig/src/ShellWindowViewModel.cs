/*
 * Drives the shell window's commands: opening settings through the mediator, help, a feedback page
 * and downloading updates. Update availability is checked at construction and again whenever a
 * CheckForUpdates message arrives. It needs both a reachable update server and the update command
 * reporting an update. After each check, the can-execute state of the feedback and download
 * commands is refreshed.
 */
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Screens.MainView.Commands;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Net;
using WaiMvvmToolkit.Commands;
using Garrolor.NotificationCenter.Config.Core;

namespace Garrolor.NotificationCenter.Config
{
  public class ShellWindowViewModel : ViewModelBase
  {
    #region Constructor

    public ShellWindowViewModel(IHelpCommand i_HelpCommand, IDownloadUpdateCommand i_DownloadUpdateCommand)
    {
      _downloadUpdateCommand = i_DownloadUpdateCommand;

      OpenSettingsWindow = new RelayCommand(() => CommonMediator.NotifyColleagues(WindowEvents.OpenSettingsWindow));
      // Feedback is enabled only while CheckForInternetConnection succeeds, which performs a web
      // request each time can-execute is evaluated.
      IdeaCenterCommand = new RelayCommand(OnIdeaCenterCommand, CheckForInternetConnection);
      HelpButtonCommand = i_HelpCommand.Wire(this);
      DownloadUpdateCommand = i_DownloadUpdateCommand.Wire(this);

      CommonMediator.Register<MediatorMessages>(MediatorMessages.CheckForUpdates, (i_Obj) => { ValidateUpdateAvailability(); });

      // Runs once here so the state is set before any CheckForUpdates message arrives.
      ValidateUpdateAvailability();
    } 

    #endregion

    #region OnCommands

    public RelayCommand OpenSettingsWindow { get; set; }

    public RelayCommand HelpButtonCommand { get; set; }

    public RelayCommand IdeaCenterCommand { get; set; }
    public RelayCommand<object> DownloadUpdateCommand { get; set; }

    #endregion

    #region Properties

    public bool IsUpdateAvailable
    {
      get { return Get(() => IsUpdateAvailable); }
      set { Set(() => IsUpdateAvailable, value); }
    }

    private void OnIdeaCenterCommand()
    {
      Process.Start("https://feedback.example/forums/5-notification-center/");
    }

    public bool IsAdminMode
    {
      get
      {
        return Security.IsAdmin;
      }
    }


    private readonly IDownloadUpdateCommand _downloadUpdateCommand; 
    #endregion

    #region Methods

    private void ValidateUpdateAvailability()
    {
      // The && skips the update command's own check when the server is unreachable.
      IsUpdateAvailable = CheckForInternetConnection() && _downloadUpdateCommand.IsUpdateAvailable();

      IdeaCenterCommand.RaiseCanExecuteChanged();
      DownloadUpdateCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Any exception while opening the stream counts as offline. The stream is disposed at once,
    /// because only reachability matters.
    /// </summary>
    public static bool CheckForInternetConnection()
    {
      try
      {
        using (var client = new WebClient())
        using (client.OpenRead("http://updates.example//WebUpdater"))
          return true;
      }
      catch
      {
        return false;
      }
    }

    public override void Load()
    {
      Logger.Trace("{0} Loaded", ToString());
    }

    public override void UnLoad()
    {
      Logger.Trace("{0} Loaded", ToString());
    } 
    #endregion
  }
}
