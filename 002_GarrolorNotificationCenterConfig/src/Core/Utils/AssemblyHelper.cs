/*
 * Reads the entry assembly's path and its file version resource once, in the static constructor.
 * It exposes company name, product name, product version and path as static properties, which
 * RegistryHelper uses to build its registry keys. When there is no entry assembly, all four stay
 * null.
 */
using System.Diagnostics;
using System.Reflection;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class AssemblyHelper
    {
        static AssemblyHelper()
        {
            // we expect this to only be called from the GUI process
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly != null)
            {
                PathLocation = assembly.Location;
                if (PathLocation != null)
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(PathLocation);
                    CompanyName = versionInfo.CompanyName;
                    ProductName = versionInfo.ProductName;
                    // This is the product version text from the file resource, not the assembly
                    // version that ApplicationService reports.
                    Version = versionInfo.ProductVersion;
                }
            }
        }

        #region Properties
        public static string CompanyName { get; set; }
        public static string ProductName { get; set; }
        public static string Version { get; set; }
        public static string PathLocation { get; set; }

        #endregion
    }
}
