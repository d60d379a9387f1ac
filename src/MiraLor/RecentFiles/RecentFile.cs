using System;

namespace MiraLor.RecentFiles
{
    /// <summary>
    /// A file the user opened or saved: where it is, when it was last used and whether the user
    /// pinned it to the top of the list.
    /// </summary>
    public class RecentFile
    {
        public string Path { get; set; }

        public DateTime LastAccessed { get; set; }

        public bool IsPinned { get; set; }
    }
}
