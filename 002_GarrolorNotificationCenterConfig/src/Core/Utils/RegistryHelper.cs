/*
 * Reads and writes an install-data path stored per major.minor version under the machine
 * registry's 32-bit software branch. If nothing is stored, it falls back to a folder under the
 * common application data folder. The static constructor runs before the first use of
 * InstallDataPath and records the entry assembly's path under the current user's key. Both key
 * paths are built from AssemblyHelper's company and product names.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class RegistryHelper
    {
        public static string InstallDataPath
        {
            get
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                string versionsSubKey = string.Format("{0}.{1}", version.Major, version.Minor);
                string subkey = string.Format(@"SOFTWARE\Wow6432Node\{0}\{1}\{2}", AssemblyHelper.CompanyName, AssemblyHelper.ProductName, versionsSubKey);
                RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey);
                // The fallback is computed up front and kept when either the key or its
                // InstallDataPath value is absent.
                string defaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                  AssemblyHelper.CompanyName, AssemblyHelper.ProductName);

                if (key != null)
                {
                    object value = key.GetValue("InstallDataPath");
                    if( value != null )
                    {
                        defaultPath = value.ToString();
                    }
                    key.Dispose();
                }
                return defaultPath;
            }
            set
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                string versionsSubKey = string.Format("{0}.{1}", version.Major, version.Minor);
                string subkey = string.Format(@"SOFTWARE\Wow6432Node\{0}\{1}\{2}", AssemblyHelper.CompanyName, AssemblyHelper.ProductName, versionsSubKey);
                // If the key does not exist, nothing is written; the setter never creates it.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);

                key?.SetValue("InstallDataPath", value);
                key?.Dispose();
            }
        }

        static RegistryHelper()
        {
            var subKey = string.Format(@"Software\{0}\{1}", AssemblyHelper.CompanyName, AssemblyHelper.ProductName);
            // The user key is opened for writing or created if absent, and the path is rewritten
            // each time a process first touches this class.
            var key = Registry.CurrentUser.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree) ??
                      Registry.CurrentUser.CreateSubKey( subKey );
            if (key != null)
            {
                key.SetValue("NotificationServiceSetupFullPath", AssemblyHelper.PathLocation);
                key.Dispose();
            }
        }
    }
}
