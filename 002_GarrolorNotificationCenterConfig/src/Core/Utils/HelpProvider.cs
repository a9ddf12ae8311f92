/*
 * Opens pages of a compiled HTML help file kept in a language subfolder of the application's base
 * directory. The static constructor binds the routed Help command for every FrameworkElement to
 * CanExecute and Executed, and computes HelpPath from the current culture. An element may carry
 * its own topic in the attached HelpString property, while HelpCommand instead sets HelpTopic
 * directly and calls Executed. When the help file is missing, Executed asks the user for its
 * folder and keeps that choice for the rest of the process.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Forms;
using Garrolor.NotificationCenter.Config.Properties;
using Application = System.Windows.Forms.Application;
using Help = System.Windows.Forms.Help;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class HelpProvider
    {
        private const string HelpFile = "notificationcenter.chm";

        #region MainHelpPageStrings
        /// <summary>
        /// The topic names are public, settable statics. HelpUserSettings and
        /// HelpBasicConfigureUserSettings hold the same page.
        /// </summary>
        public static string HelpNotificationService = "Notification_Service.htm";
        public static string HelpUserSettings = "Configuring_User_Settings.htm";
        public static string HelpAdvancedMode = "Using_Advanced_Mode.htm";
        #endregion

        #region AdvancedModeStrings
        public static string HelpAddDeviceAndAction = "Adding_Devices_And_Actions.htm";
        public static string HelpEditDeleteDisableDevice = "Editing_Deleting_or_Disabling_a_Device.htm";
        public static string HelpTestEditDeleteAction = "Testing_Editing_or_Deleting_an_Action.htm";
        public static string HelpConfigureNotification = "Configuring_a_Notification.htm";
        public static string HelpDeleteAction = "Deleting_an_Action_from_a_Notification.htm";
        public static string HelpSearchForDeviceOrAction = "Searching_for_a_Notification_a_Device_or_an_Action.htm";
        #endregion

        #region HelpAboutPanelGeneralStrings
        public static string HelpUsingNotification = "Using_Advanced_Mode_to_Configure_Notification_Devices_and_Actions.htm";
        #endregion

        #region BasicModeStrings
        public static string HelpBasicIntroduction = "Notification_Service___Introduction.htm";
        public static string HelpBasicUsingSetup = "Using_Notification.htm";
        public static string HelpBasicConfigureUserSettings = "Configuring_User_Settings.htm";
        #endregion

        #region Prepared for internationalization support, but FW limitation requires individual help setting per object instance
        /// <summary>
        /// Attached property with a null default. An element without a value is not enabled for
        /// Help by CanExecute.
        /// </summary>
        public static readonly DependencyProperty HelpStringProperty = DependencyProperty.RegisterAttached(
            "HelpString",
            typeof(string),
            typeof(HelpProvider));
        #endregion

        static HelpProvider()
        {
            // A class binding covers every FrameworkElement. It only exists once the static
            // constructor has run, which happens on the first use of any HelpProvider member.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement),
               new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));

            // Example: a German culture reports "DEU", so HelpPath becomes the base directory
            // followed by "de\", and the help file is looked up there.
            HelpPath =
              string.Format("{0}{1}\\",
                AppDomain.CurrentDomain.BaseDirectory,
                GetLanguageFolderName(CultureInfo.CurrentCulture.ThreeLetterWindowsLanguageName));

        }

        static string HelpPath { get; set; }

        public static string HelpTopic { get; set; }

        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is only ever set to true. Elements without a HelpString leave it at its
            // default of false.
            if (GetHelpString(sender as FrameworkElement) != null)
            {
                e.CanExecute = true;
            }
        }

        public static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (sender is DependencyObject element)
            {
                // For a routed call, the element's HelpString replaces any topic set earlier, even
                // when that string is null.
                HelpTopic = GetHelpString(element);
            }

            string uri = Path.Combine(HelpPath, HelpFile);
            if (!File.Exists(uri))
            {
                // The dialog starts at the expected folder. Its result is not checked, so HelpPath
                // becomes whatever SelectedPath holds afterwards, and later calls look there.
                using var folder = new FolderBrowserDialog
                {
                    Description = Resources.HelpProvider_Executed_Help_Folder,
                    SelectedPath = HelpPath,
                    ShowNewFolderButton = false
                };
                folder.ShowDialog();
                HelpPath = folder.SelectedPath;
            }

            // Any exception from ShowHelp is swallowed, so a bad path or topic simply shows
            // nothing. The null parent leaves the help window without an owner.
            try
            {
                // The path is rebuilt because HelpPath may have just been changed by the dialog.
                uri = Path.Combine(HelpPath, HelpFile);
                Help.ShowHelp(null, uri, HelpTopic);
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Standard accessor pair that lets XAML set HelpProvider.HelpString on an element.
        /// </summary>
        public static string GetHelpString(DependencyObject obj)
        {
            return (string)obj.GetValue(HelpStringProperty);
        }

        public static void SetHelpString(DependencyObject obj, string value)
        {
            obj.SetValue(HelpStringProperty, value);
        }

        private enum KnownLCID
        {
            CHS = 0x0804, //Chinese - Simplified
            CHT = 0x0404, //Chinese - Traditional
            ENU = 0x0409, //English - United States
            CSY = 0x0405, //Czech
            NLB = 0x0813, //Dutch - Belgium
            NLD = 0x0413, //Dutch - Netherlands
            ESP = 0x040A, //Spanish - Spain (Traditional Sort)
            FRA = 0x040C, //French - France
            HUN = 0x040E, //Hungarian
            DEU = 0x0407, //German - Germany
            ITA = 0x0410, //Italian - Italy
            JPN = 0x0411, //Japanese
            KOR = 0x0412, //Korean
            PLK = 0x0415, //Polish
            PTB = 0x0416, //Portuguese - Brazil
            PTG = 0x0816, //Portuguese - Portugal
            RUS = 0x0419, //Russian
            SVE = 0x041D, //Swedish
            TRK = 0x041F, //Turkish
        }

        /// <summary>
        /// Turns a Windows three-letter language name into the name of a help subfolder; any name
        /// not listed falls back to "en". For example, "PTB" gives "pt", while "PTG" and "NLB" give
        /// "en". Chinese uses the script forms "zh-Hans" and "zh-Hant".
        /// </summary>
        private static string GetLanguageFolderName(string threeLetterWindowsLanguageName)
        {
            var language = "en";
            switch (threeLetterWindowsLanguageName)
            {
                case "ITA":
                    language = "it";
                    break;
                case "FRA":
                    language = "fr";
                    break;
                case "DEU":
                    language = "de";
                    break;
                case "HUN":
                    language = "hu";
                    break;
                case "SVE":
                    language = "sv";
                    break;
                case "PLK":
                    language = "pl";
                    break;
                case "CSY":
                    language = "cs";
                    break;
                case "TRK":
                    language = "tr";
                    break;
                case "ESP":
                    language = "es";
                    break;
                case "PTB":
                    language = "pt";
                    break;
                case "JPN":
                    language = "ja";
                    break;
                case "CHS":
                    language = "zh-Hans";
                    break;
                case "CHT":
                    language = "zh-Hant";
                    break;
                case "KOR":
                    language = "ko";
                    break;
                case "RUS":
                    language = "ru";
                    break;
                case "NLD":
                    language = "nl";
                    break;
                case "ENU":
                default:
                    language = "en";
                    break;
            }

            return language;
        }
    }
}
