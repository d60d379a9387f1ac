using System.Collections.Generic;

namespace MiraLor.RecentFiles
{
    /// <summary>
    /// The settings section that keeps the recent files, one list per account (the empty name is
    /// the local user's).
    /// </summary>
    public interface IRecentFilesSettings
    {
        Dictionary<string, List<RecentFile>> RecentFilesByAccount { get; set; }
    }
}
