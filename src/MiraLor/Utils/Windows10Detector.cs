using System;
using Microsoft.Win32;

namespace MiraLor.Utils
{
    public static class Windows10Detector
    {
        private static readonly Lazy<bool> _isWindows10OrHigher = new Lazy<bool>(Detect);

        /// <summary>
        /// True on Windows 10 and later. The version is read from the registry, because the .NET
        /// Framework reports an older version to programs without a compatibility manifest.
        /// </summary>
        public static bool IsWindows10OrHigher()
        {
            return _isWindows10OrHigher.Value;
        }

        private static bool Detect()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return false;
            }

            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    return key?.GetValue("CurrentMajorVersionNumber") is int major && major >= 10;
                }
            }
            catch (Exception)
            {
                return Environment.OSVersion.Version.Major >= 10;
            }
        }
    }
}
