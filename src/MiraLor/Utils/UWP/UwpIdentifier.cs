using System;
using System.IO;

namespace MiraLor.Utils.UWP
{
    /// <summary>
    /// A packaged application runs from the system's WindowsApps folder; any other location is a
    /// desktop installation.
    /// </summary>
    public class UwpIdentifier : IUwpIdentifier
    {
        bool IUwpIdentifier.IsRunningAsUwp()
        {
            string directory = AppDomain.CurrentDomain.BaseDirectory ?? string.Empty;
            string marker = Path.DirectorySeparatorChar + "WindowsApps" + Path.DirectorySeparatorChar;
            return directory.IndexOf(marker, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
