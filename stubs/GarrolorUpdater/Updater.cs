/*
 * Stand-in for the web updater's client library (not the real one). The settings the program hands
 * the updater, written to a new file in the temporary folder; the updater is started with that file
 * when its executable is there. The update server can't be had: WebUpdater is a plain stand-in that
 * never reports an update.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using WpfWebUpdaterMVVM.Model;

namespace WpfWebUpdaterMVVM.Model
{
    [DataContract]
    public class SerializableSettings
    {
        [DataMember] public string Server { get; set; }
        [DataMember] public string Username { get; set; }
        [DataMember] public string Password { get; set; }
        [DataMember] public DateTime CutoffDate { get; set; }
        [DataMember] public string ProcessName { get; set; }
        [DataMember] public bool IsEmbeddedUi { get; set; }
        [DataMember] public bool IsTopMost { get; set; }
        [DataMember] public string UpdateFolderName { get; set; }
        [DataMember] public string UpdateFolderCurrentVersion { get; set; }
        [DataMember] public string Skin { get; set; }
        [DataMember] public string WebUpdaterHostFilename { get; set; }
        [DataMember] public string BuildBitString { get; set; }
        [DataMember] public string CultureLanguage { get; set; }
    }
}

namespace GarrolorUpdater.Extensions
{
    /// <summary>
    /// What the update check needs of the settings.
    /// </summary>
    public class CoreSettings
    {
        public string Server { get; set; }
        public string UpdateFolderName { get; set; }
        public string CurrentVersion { get; set; }
    }

    public static class GarrolorUpdaterExtensions
    {
        public static CoreSettings ToCoreSettings(this SerializableSettings i_Settings)
        {
            return new CoreSettings
            {
                Server = i_Settings.Server,
                UpdateFolderName = i_Settings.UpdateFolderName,
                CurrentVersion = i_Settings.UpdateFolderCurrentVersion
            };
        }

        public static class Extensions
        {
            public static string GenerateSettingsFilename()
            {
                return Path.GetTempFileName();
            }

            public static void SpawnUpdater(string i_SettingsFile, string i_UpdaterExe)
            {
                if (File.Exists(i_UpdaterExe))
                {
                    Process.Start(i_UpdaterExe, $"\"{i_SettingsFile}\"");
                }
            }
        }
    }
}

namespace WebUpdaterExtensions
{
    public static class WebUpdater
    {
        public static bool IsUpdateAvailable(GarrolorUpdater.Extensions.CoreSettings i_Settings)
        {
            return false;
        }
    }
}
