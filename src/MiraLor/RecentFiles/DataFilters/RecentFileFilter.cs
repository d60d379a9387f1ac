using System;
using System.Collections.Generic;
using System.IO;

namespace MiraLor.RecentFiles.DataFilters
{
    /// <summary>
    /// Decides which recent files an application lists: those with one of its extensions.
    /// </summary>
    public class RecentFileFilter
    {
        private readonly HashSet<string> _extensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public RecentFileFilter(string applicationName)
        {
            ApplicationName = applicationName;
        }

        public string ApplicationName { get; }

        /// <summary>
        /// Adds extensions such as ".docx"; a missing leading dot is added.
        /// </summary>
        public void AddSupportedExtensions(IEnumerable<string> extensions)
        {
            foreach (string extension in extensions ?? new string[0])
            {
                if (!string.IsNullOrWhiteSpace(extension))
                {
                    _extensions.Add(extension.StartsWith(".") ? extension : "." + extension);
                }
            }
        }

        /// <summary>
        /// Whether the file has one of the extensions; every file does while none was added.
        /// </summary>
        public bool IsSupported(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            return _extensions.Count == 0 || _extensions.Contains(Path.GetExtension(path));
        }
    }
}
