/*
 * Reports the version of the assembly holding this code and whether the process runs as 32- or
 * 64-bit. The bitness check is available as a static method and as an instance property.
 */
using System;
using System.Reflection;
using System.Windows;
using Garrolor.NotificationCenter.Config.Core.Interfaces;
using NLog;

namespace Garrolor.NotificationCenter.Config.Core.Service
{
    public class ApplicationService : IApplicationService
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public Version Version { get { return Assembly.GetExecutingAssembly().GetName().Version; } }

        public static PlatformType GetPlatform()
        {
            // The entry assembly location is only traced. The result depends solely on process
            // bitness, so a 32-bit process on 64-bit Windows reports x86.
            string location = Assembly.GetEntryAssembly().Location;
            Logger.Trace("Platform location = " + location );
            return Environment.Is64BitProcess ? PlatformType.x64 : PlatformType.x86;
        }

        public PlatformType Platform { get { return GetPlatform(); } }

        public enum PlatformType
        {
            x86,
            x64
        }
    }
}
