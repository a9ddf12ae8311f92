/*
 * Backs a settings window where the user picks the interface language and the notification
 * service's data folder. Choices are staged first: the browse dialog stores a folder in
 * PathSelected, and the language setter marks the view model dirty. Nothing is committed until
 * Done runs ApplyDone, which writes the new folder to the registry and announces it over the
 * shared mediator. It then saves the new language and restarts the app, but only if the user
 * confirms. Load either initializes at once or waits for the OpenSettingsWindow message, so the
 * values are re-read each time the window opens.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using Garrolor.NotificationCenter.Config.Core.Utils;
using Garrolor.NotificationCenter.Config.Properties;
using Microsoft.Practices.Unity;
using WaiMvvmToolkit;
using WaiMvvmToolkit.Commands;
using WaiMvvmToolkit.Mediator;

namespace Garrolor.NotificationCenter.Config.Core.Model.Base
{
    public class UserSettingsViewModelBase : ViewModelBase
    {
        #region Protected Fields
        /// <summary>
        /// Set when a language or folder differs from the current one; ApplyDone does nothing
        /// unless it is true.
        /// </summary>
        protected bool IsDirty { get; set; }
        /// <summary>
        /// Folder picked in the dialog but not yet written; it is compared with
        /// NotificationServiceBaseDirectory when Done is pressed.
        /// </summary>
        protected string PathSelected { get; set; }
        #endregion

        #region Public Props
        ///<summary>
        /// Cancel Command
        ///</summary>
        public RelayCommand CancelCommand { get; set; }
        ///<summary>
        /// Done Command
        ///</summary>
        public RelayCommand DoneCommand { get; set; }
        ///<summary>
        /// Browse Command
        ///</summary>
        public RelayCommand BrowseCommand { get; set; }
        /// <summary>
        /// Available Language list
        /// </summary>
        public List<CultureInfo> AvailableLanguages { get; private set; }
        /// <summary>
        /// Language Selected
        /// </summary>
        public CultureInfo LanguageSelected
        {
            get { return Get(() => LanguageSelected); }
            set
            {
                // Re-assigning the same culture leaves IsDirty untouched.
                if (Equals(LanguageSelected, value)) return;
                IsDirty = true;
                Set(() => LanguageSelected, value);
            }
        }

        public Version ApplicationVersion
        {
            get
            {
                // The major and minor parts come from the executing assembly; only the third part
                // is taken from AssemblyHelper.Version. For example, "2.5.17" with assembly
                // 2.5.x.y gives 2.5.17.
                Version result = Assembly.GetExecutingAssembly().GetName().Version;
                try
                {
                    string[] arr = AssemblyHelper.Version.Split('.');
                    if (!string.IsNullOrEmpty(arr[2]))
                        return new Version(result.Major, result.Minor, Convert.ToInt32(arr[2])); // simply skip revision
                }
                catch (Exception ex)
                {
                    // A version string with fewer than three parts, or a non-numeric third part,
                    // ends up here, and the assembly version is returned unchanged.
                    Console.WriteLine(ex);
                }
                return result;
            }
        }

        public string NotificationServiceBaseDirectory
        {
            // Before any value is stored, the getter reads the install data path from the
            // registry.
            get { return Get<string>() ?? RegistryHelper.InstallDataPath; }
            set
            {
                if (NotificationServiceBaseDirectory == value) return;
                Set(value);
                // Each real change is written straight through to the registry, so assigning this
                // property commits the folder.
                RegistryHelper.InstallDataPath = value;
            }
        }

        public bool IsChangeable => Security.IsAdmin;

        private readonly bool _initOnLoad;
        private readonly IUserPreferences _userPreferences;
        #endregion

        public UserSettingsViewModelBase(bool i_InitOnLoad = true)
        {
            _initOnLoad = i_InitOnLoad;
            AvailableLanguages = new List<CultureInfo>();
            IsDirty = false;
            BrowseCommand = new RelayCommand(OnBrowse);
            CancelCommand = new RelayCommand(OnCancel);
            DoneCommand = new RelayCommand(OnDone);
            // Preferences come from the Unity container, which must already be configured before
            // any instance is built.
            _userPreferences = IoC.UnityContainer.Resolve<IUserPreferences>();
        }

        public virtual void OnInitialize()
        {
            IsDirty = false;
            // Set the value that already the NS  is using      
            NotificationServiceBaseDirectory = RegistryHelper.InstallDataPath;
            PathSelected = NotificationServiceBaseDirectory;
            BuildAvailableLanguageList();
            // If no culture's Name matches the stored preference, LanguageSelected becomes null.
            LanguageSelected = AvailableLanguages.FirstOrDefault(x => x.Name == _userPreferences.CurrentLanguage);
        }

        private void BuildAvailableLanguageList()
        {
            // Clearing first keeps repeated initialization, one per window opening, from
            // duplicating entries.
            AvailableLanguages.Clear();
            AddAvailableCultureAndLanguage("en");
            AddAvailableCultureAndLanguage("it");
            AddAvailableCultureAndLanguage("fr");
            AddAvailableCultureAndLanguage("de");
            AddAvailableCultureAndLanguage("es");
            AddAvailableCultureAndLanguage("pt");
            AddAvailableCultureAndLanguage("ja");
            AddAvailableCultureAndLanguage("zh-Hans");
            AddAvailableCultureAndLanguage("ko");
            AddAvailableCultureAndLanguage("pl");
            AddAvailableCultureAndLanguage("ru");
            AddAvailableCultureAndLanguage("cs");
            AddAvailableCultureAndLanguage("sv");
            AddAvailableCultureAndLanguage("zh-Hant");
            AddAvailableCultureAndLanguage("hu");
            AddAvailableCultureAndLanguage("tr");
            AddAvailableCultureAndLanguage("nl");
        }

        private void AddAvailableCultureAndLanguage(string culture)
        {
            CultureInfo ci = new CultureInfo(culture);
            AvailableLanguages.Add(ci);
        }

        public virtual void OnCancel()
        {
            OnClose();
        }

        public virtual void OnDone()
        {
            ApplyDone();
            OnClose();
        }

        public virtual void OnClose() { }

        private void ApplyDone()
        {
            if (IsDirty)
            {
                // The staged folder is committed only when it differs, and colleagues are notified
                // only then.
                if (PathSelected != NotificationServiceBaseDirectory)
                {
                    NotificationServiceBaseDirectory = PathSelected;
                    CommonMediator.NotifyColleagues(MediatorMessages.ChangedNotificationBaseDirectory);
                }
                if (LanguageSelected != null && LanguageSelected.Name != _userPreferences.CurrentLanguage)
                {
                    _userPreferences.CurrentLanguage = LanguageSelected.Name;
                    // If the user cancels here, the new language is held in the preferences object
                    // but is not saved and no restart happens.
                    if (MessageBoxResult.OK != MessageBox.Show(Application.Current.MainWindow,
                        Resources.UserSettingsViewModelBase_ApplyDone_The_language_has_changed,
                        Resources.UserSettingsViewModelBase_ApplyDone_Language_Change,
                        MessageBoxButton.OKCancel)) return;

                    // Saving must come before Restart so the restarted app reads the new language.
                    _userPreferences.Save();
                    App.Restart();
                }
            }
        }
        private void OnBrowse()
        {
            using System.Windows.Forms.FolderBrowserDialog browseDialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = Resources.Select_Notification_Service_Base_Directory,
                ShowNewFolderButton = true,
                SelectedPath = NotificationServiceBaseDirectory
            };
            // The dialog's result is ignored; the decision rests only on SelectedPath.
            browseDialog.ShowDialog();

            // If the path comes back equal to the current directory, as when nothing new is
            // picked, nothing is staged.
            if (NotificationServiceBaseDirectory == browseDialog.SelectedPath) return;
            IsDirty = true; // just changed the default setting of the NS
            PathSelected = browseDialog.SelectedPath;
        }
        public override void Load()
        {
            if (_initOnLoad)
            {
                OnInitialize();
            }
            else
            {
                // Deferred mode: OnInitialize runs on every OpenSettingsWindow message until
                // UnLoad unregisters this instance.
                CommonMediator.Register<WindowEvents>(WindowEvents.OpenSettingsWindow, i_O => OnInitialize());
            }

            Logger.Debug("Loaded");
        }

        public override void UnLoad()
        {
            CommonMediator.UnRegisterInstance(this);

            Logger.Debug("UnLoaded");
        }

    }
}
