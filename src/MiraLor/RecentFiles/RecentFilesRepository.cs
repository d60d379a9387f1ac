/*
 * Reads and writes the recent-files lists through the settings repository, keyed by account id. A
 * null id maps to the empty key on both sides, so loading and storing meet. Load returns a new
 * sorted list, and Store replaces only that account's list inside an atomic read-write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuareFen.Configuration.LocalStorageSettings;

namespace MiraLor.RecentFiles
{
    /// <summary>
    /// Keeps the recent files in the application's settings.
    /// </summary>
    public class RecentFilesRepository : IRecentFilesRepository
    {
        private readonly ISettingsRepository _settingsRepository;

        public RecentFilesRepository(ISettingsRepository settingsRepository)
        {
            _settingsRepository = settingsRepository ?? throw new ArgumentNullException(nameof(settingsRepository));
        }

        public List<RecentFile> Load(string accountId)
        {
            var byAccount = _settingsRepository.Read<IRecentFilesSettings>().RecentFilesByAccount;
            // A missing dictionary, key or list gives an empty list. Entries with a null or empty
            // path are dropped, and the rest are ordered newest first, e.g. 10:00 before 9:00.
            return byAccount != null && byAccount.TryGetValue(accountId ?? string.Empty, out List<RecentFile> files) && files != null
                ? files.Where(file => !string.IsNullOrEmpty(file?.Path)).OrderByDescending(file => file.LastAccessed).ToList()
                : new List<RecentFile>();
        }

        public void Store(string accountId, IEnumerable<RecentFile> files)
        {
            // The files are collected once, before the atomic update; a null sequence stores an
            // empty list.
            List<RecentFile> list = files?.ToList() ?? new List<RecentFile>();
            _settingsRepository.ReadWriteAtomic<IRecentFilesSettings>(settings =>
            {
                var byAccount = settings.RecentFilesByAccount ?? new Dictionary<string, List<RecentFile>>();
                byAccount[accountId ?? string.Empty] = list;
                // Assigned back because a new dictionary may have been made when the settings held
                // none.
                settings.RecentFilesByAccount = byAccount;
            });
        }
    }
}
