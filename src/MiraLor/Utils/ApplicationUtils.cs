using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace MiraLor.Utils
{
    public static class ApplicationUtils
    {
        /// <summary>
        /// The full path of the program's executable.
        /// </summary>
        public static string GetExePath()
        {
            string path = Assembly.GetEntryAssembly()?.Location;
            if (string.IsNullOrEmpty(path))
            {
                path = Process.GetCurrentProcess().MainModule?.FileName;
            }

            return path;
        }

        /// <summary>
        /// True when the code runs inside a XAML designer rather than in the application.
        /// </summary>
        public static bool IsDesignTime()
        {
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }
    }
}
