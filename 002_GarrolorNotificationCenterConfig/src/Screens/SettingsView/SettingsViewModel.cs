/*
 * Holds the settings window's theme choice and output switch, seeding them from user preferences
 * and the notification service on initialize and writing them back in OnDone. Each choice has a
 * Current copy, the last applied value, and a Selected copy that the UI and the theme commands
 * change. OnDone compares the two copies and acts only on differences. A theme change also
 * broadcasts ThemeChanged, and closing broadcasts CloseSettingsWindow.
 */
using Garrolor.NotificationCenter.Config.Core;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Model.Base;
using Garrolor.NotificationCenter.Config.Core.Settings;
using Garrolor.NotificationCenter.Config.Core.Utils;
using NotificationServiceLibrary;
using System.Linq.Expressions;
using WaiMvvmToolkit.Base;
using WaiMvvmToolkit.Commands;
using Garrolor.NotificationCenter.Config.Properties;

namespace Garrolor.NotificationCenter.Config.Screens.SettingsView
{
  public class SettingsViewModel : UserSettingsViewModelBase
  {
    #region ctor

    /// <summary>
    /// Leaves preferences and service null, so OnInitialize seeds nothing.
    /// </summary>
    public SettingsViewModel()
      : base(false)
    {
      
    }

    /// <summary>
    /// The notification service is built over the install data path read through RegistryHelper.
    /// The theme commands only change the selection, which OnDone applies.
    /// </summary>
    public SettingsViewModel(IUserPreferences i_UserPreferences)
      :base(false)
    {

      _userPreferences = i_UserPreferences;
      string path = RegistryHelper.InstallDataPath;
      _notificationService = new NotificationService(path);

      LightThemeCommand = new RelayCommand(() => SelectedWindowTheme = ThemeType.Light);
      DarkThemeCommand = new RelayCommand(() => SelectedWindowTheme = ThemeType.Dark);
    }

    #endregion

    #region OnCommands

    public RelayCommand LightThemeCommand { get; set; }

    public RelayCommand DarkThemeCommand { get; set; }

    #endregion

    #region Properties

    private ThemeType CurrentWindowTheme { get; set; }

    private ThemeType SelectedWindowTheme
    {
      get
      {
        return Get(() => SelectedWindowTheme);
      }
      set
      {
        // Set reports whether the value changed, and only then are both checkbox properties
        // re-read, since they derive from this one.
        if (Set(() => SelectedWindowTheme, value))
        {
          RaisePropertyChanged(() => IsDarkThemeChecked);
          RaisePropertyChanged(() => IsLightThemeChecked);
        }
      }
    }
    
    public bool IsLightThemeChecked
    {
      get { return SelectedWindowTheme == ThemeType.Light; }
    }

    public bool IsDarkThemeChecked
    {
      get { return SelectedWindowTheme == ThemeType.Dark; }
    }


    private bool CurrentOutput { get; set; }
    public bool SelectedOutput
    {
      get { return Get(() => SelectedOutput); }
      set { Set(() => SelectedOutput, value); }
    }
    #endregion

    #region Methods

    public override void OnInitialize()
    {
      base.OnInitialize();

      if (_userPreferences != null)
      {
        // Seeding both copies with the same value means OnDone sees no change until the user picks
        // something else.
        CurrentWindowTheme = SelectedWindowTheme = _userPreferences.WindowTheme;
        CurrentOutput = SelectedOutput = _notificationService.NotificationConfig.OutputsEnabled;
      }
    }

    public override void OnDone()
    {
      base.OnDone();

      // Example: Current is Light and Selected is Dark, so Current becomes Dark. The preferences
      // then store Dark and ThemeChanged is sent, unless the preferences are null.
      if (SelectedWindowTheme != CurrentWindowTheme)
      {
        CurrentWindowTheme = SelectedWindowTheme;

        if (_userPreferences != null)
        {
          _userPreferences.WindowTheme = SelectedWindowTheme;
          CommonMediator.NotifyColleagues(MediatorMessages.ThemeChanged);
        }
      }

      if (SelectedOutput != CurrentOutput)
      {
        _notificationService.NotificationConfig.OutputsEnabled = SelectedOutput;
      }

    }

    public override void OnClose()
    {
      base.OnClose();
      CommonMediator.NotifyColleagues(MediatorMessages.CloseSettingsWindow);
    }
    #endregion

    #region Fields

    private readonly IUserPreferences _userPreferences;
    private readonly NotificationService _notificationService;
    #endregion
  }
}
