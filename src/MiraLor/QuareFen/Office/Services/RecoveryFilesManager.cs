using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace QuareFen.Office.Services
{
    /// <summary>
    /// The file menu's access to the documents recovered after the application stopped
    /// unexpectedly: the temporary folders of documents (named by the id of the process that
    /// made them) that hold the engine's working copy and whose process no longer runs.
    /// </summary>
    public class RecoveryFilesManager : IRecoveryFilesManager
    {
        /// <summary>
        /// The document engine's working copy in a document's folder, and the file that holds the
        /// path of the document's file (missing for a new document).
        /// </summary>
        private const string WorkingCopyFileName = "document.txt";
        private const string FilePathFileName = "document.path";

        public IList<RecoveryFile> FindRecoveryFiles(string tempRoot)
        {
            if (!Directory.Exists(tempRoot))
            {
                return new List<RecoveryFile>();
            }

            return Directory.GetDirectories(tempRoot)
                .Where(folder => File.Exists(Path.Combine(folder, WorkingCopyFileName))
                    && int.TryParse(Path.GetFileName(folder).Split('-')[0], out int processId) && !IsProcessRunning(processId))
                .Select(folder => new RecoveryFile(folder, ReadFilePath(folder)))
                .ToList();
        }

        private static string ReadFilePath(string folder)
        {
            string path = Path.Combine(folder, FilePathFileName);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        private static bool IsProcessRunning(int processId)
        {
            try
            {
                using (Process.GetProcessById(processId))
                {
                    return true;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
