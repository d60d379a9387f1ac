using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiraLor.MSConnect;
using MiraLor.RecentFiles.DataFilters;
using QuareFen.Core.Contracts.Interfaces;

namespace MiraLor.RecentFiles.Sources
{
    /// <summary>
    /// The recent files of one user (the local user when nobody is signed in) that the
    /// application's filter lets through, kept in the repository.
    /// </summary>
    public class RecentFilesService
    {
        /// <summary>
        /// How many files the list keeps; pinned files are kept beyond it.
        /// </summary>
        public const int MaxRecentFiles = 50;

        private readonly IRecentFilesRepository _repository;
        private readonly RecentFileFilter _filter;
        private readonly ILogger _logger;

        public RecentFilesService(MSConnectUser user, IRecentFilesRepository repository, MSConnect.MSConnect msConnect, RecentFileFilter filter, ILogger logger)
        {
            User = user;
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _filter = filter;
            _logger = logger;
        }

        public MSConnectUser User { get; }

        private string AccountId => User?.Account ?? string.Empty;

        /// <summary>
        /// The files the filter lets through: pinned ones first, then the most recent first.
        /// </summary>
        public List<RecentFile> GetRecentFiles()
        {
            return Load()
                .Where(file => _filter == null || _filter.IsSupported(file.Path))
                .OrderByDescending(file => file.IsPinned)
                .ThenByDescending(file => file.LastAccessed)
                .ToList();
        }

        /// <summary>
        /// Puts the file at the top of the list, used now.
        /// </summary>
        public void AddOrUpdate(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            string fullPath = Path.GetFullPath(path);
            Update(files =>
            {
                RecentFile file = Find(files, fullPath);
                if (file == null)
                {
                    file = new RecentFile { Path = fullPath };
                    files.Insert(0, file);
                }

                file.LastAccessed = DateTime.Now;
            });
        }

        public void Remove(string path)
        {
            Update(files => files.RemoveAll(file => SamePath(file.Path, path)));
        }

        public void SetPinned(string path, bool isPinned)
        {
            Update(files =>
            {
                RecentFile file = Find(files, path);
                if (file != null)
                {
                    file.IsPinned = isPinned;
                }
            });
        }

        /// <summary>
        /// Changes the stored list (all applications' files, not only the filtered ones) and
        /// keeps it to its length, dropping the oldest unpinned files.
        /// </summary>
        private void Update(Action<List<RecentFile>> change)
        {
            List<RecentFile> files = Load();
            change(files);

            List<RecentFile> kept = files
                .OrderByDescending(file => file.LastAccessed)
                .Where((file, index) => file.IsPinned || index < MaxRecentFiles)
                .ToList();
            try
            {
                _repository.Store(AccountId, kept);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // The list stays as it was; the document itself is not affected.
                _logger?.WriteError("RecentFiles", "Storing the recent files failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The stored list; empty when the settings cannot be read.
        /// </summary>
        private List<RecentFile> Load()
        {
            try
            {
                return _repository.Load(AccountId);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                _logger?.WriteError("RecentFiles", "Reading the recent files failed: {0}", ex.Message);
                return new List<RecentFile>();
            }
        }

        private static RecentFile Find(List<RecentFile> files, string path)
        {
            return files.FirstOrDefault(file => SamePath(file.Path, path));
        }

        private static bool SamePath(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
