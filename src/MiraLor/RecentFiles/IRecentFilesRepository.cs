using System.Collections.Generic;

namespace MiraLor.RecentFiles
{
    /// <summary>
    /// Where the recent files are kept between runs, one list per account.
    /// </summary>
    public interface IRecentFilesRepository
    {
        /// <summary>
        /// The account's recent files, most recent first; empty when it has none.
        /// </summary>
        List<RecentFile> Load(string accountId);

        /// <summary>
        /// Replaces the account's recent files.
        /// </summary>
        void Store(string accountId, IEnumerable<RecentFile> files);
    }
}
