using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using QuareFen.Logging;

namespace OfficeSuite.Bootstrapper
{
    /// <summary>
    /// Shortens the start: a profile lists the application's own assemblies that a run loaded,
    /// and the next start loads them on a background thread while the splash shows.
    /// </summary>
    public class AssemblyPreloader
    {
        private static readonly Lazy<AssemblyPreloader> instance = new Lazy<AssemblyPreloader>(() => new AssemblyPreloader(
            Path.Combine(PathConstants.ApplicationDataDirectory, "Profiles", (Assembly.GetEntryAssembly()?.GetName().Name ?? "Application") + ".assemblies"),
            AppDomain.CurrentDomain.BaseDirectory));

        private readonly string profilePath;
        private readonly string applicationDirectory;

        public AssemblyPreloader(string profilePath, string applicationDirectory)
        {
            this.profilePath = profilePath;
            this.applicationDirectory = Path.GetFullPath(applicationDirectory);
        }

        public static AssemblyPreloader Instance => instance.Value;

        /// <summary>
        /// Loads every assembly the profile lists; does nothing without a profile. A listed
        /// assembly that cannot be loaded is skipped.
        /// </summary>
        public Task PreloadAssembliesAsync()
        {
            return Task.Run(() =>
            {
                if (!File.Exists(profilePath))
                {
                    return;
                }

                foreach (string name in File.ReadAllLines(profilePath).Where(l => !string.IsNullOrWhiteSpace(l)))
                {
                    try
                    {
                        Assembly.Load(new AssemblyName(name.Trim()));
                    }
                    catch (Exception ex) when (ex is IOException || ex is BadImageFormatException || ex is ArgumentException)
                    {
                        Log.WriteDebug(nameof(AssemblyPreloader), "Could not preload {0}: {1}", name, ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Writes the profile from the assemblies loaded now that come from the application's
        /// folder, unless a profile exists already.
        /// </summary>
        public Task WriteProfileIfMissingAsync()
        {
            List<string> names = AppDomain.CurrentDomain.GetAssemblies()
                .Where(IsApplicationAssembly)
                .Select(a => a.FullName)
                .OrderBy(n => n, StringComparer.Ordinal)
                .ToList();

            return Task.Run(() =>
            {
                if (File.Exists(profilePath))
                {
                    return;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(profilePath));
                File.WriteAllLines(profilePath, names);
            });
        }

        private bool IsApplicationAssembly(Assembly assembly)
        {
            if (assembly.IsDynamic || string.IsNullOrEmpty(assembly.Location))
            {
                return false;
            }

            string directory = Path.GetDirectoryName(Path.GetFullPath(assembly.Location));
            return string.Equals(directory?.TrimEnd(Path.DirectorySeparatorChar), applicationDirectory.TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }
    }
}
