/*
 * Determines once per process whether the current Windows user is in the Administrators role and
 * caches the answer.
 */
using System.Security;
using System.Security.Principal;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class Security
    {
        private static bool? _isAdmin;

        private static void Init()
        {
            try
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    var principal = new WindowsPrincipal(identity);
                    _isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (SecurityException)
            {
                // A security exception counts as non-admin. Any other exception leaves the cache
                // empty, so the next read of IsAdmin tries again.
                _isAdmin = false;
            }
        }
        
        public static bool IsAdmin
        {
            get
            {
                if (!_isAdmin.HasValue)
                {
                    Init();
                }
                return _isAdmin.GetValueOrDefault();
            }
        }
    }
}
