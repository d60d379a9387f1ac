using System;
using System.IO;

namespace MiraLor.RecentFiles.ViewModels
{
    /// <summary>
    /// One line of the recent files list.
    /// </summary>
    public class RecentFileViewModel
    {
        public RecentFileViewModel(RecentFile file)
        {
            FullPath = file.Path;
            LastAccessed = file.LastAccessed;
            IsPinned = file.IsPinned;
        }

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public string Folder => Path.GetDirectoryName(FullPath);

        public DateTime LastAccessed { get; }

        public bool IsPinned { get; }

        /// <summary>
        /// Whether the file is still there; a missing one is shown but cannot be opened.
        /// </summary>
        public bool Exists => File.Exists(FullPath);
    }
}
