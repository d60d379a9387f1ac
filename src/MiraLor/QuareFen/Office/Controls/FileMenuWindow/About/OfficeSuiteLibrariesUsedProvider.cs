using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace QuareFen.Office.Controls.FileMenuWindow.About
{
    /// <summary>
    /// The third-party libraries the program is built with, as the About page lists them.
    /// </summary>
    public class OfficeSuiteLibrariesUsedProvider
    {
        private static readonly string[] Libraries =
        {
            "Unity.Container",
            "Unity.Abstractions",
            "CommonServiceLocator",
            "DocumentFormat.OpenXml",
            "System.Text.Json",
            "Microsoft.Extensions.Logging.Abstractions",
        };

        /// <summary>
        /// "Name version" of each library the program has loaded or can load.
        /// </summary>
        public IEnumerable<string> GetLibrariesUsed()
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetName()).ToList();
            foreach (string library in Libraries)
            {
                AssemblyName name = loaded.FirstOrDefault(n => string.Equals(n.Name, library, StringComparison.OrdinalIgnoreCase))
                    ?? TryLoad(library);
                if (name != null)
                {
                    yield return name.Name + " " + name.Version;
                }
            }
        }

        private static AssemblyName TryLoad(string library)
        {
            try
            {
                return Assembly.Load(library).GetName();
            }
            catch (Exception)
            {
                // Not shipped with this program.
                return null;
            }
        }
    }
}
