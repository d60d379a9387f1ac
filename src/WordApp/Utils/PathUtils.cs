/*
 * Creates temporary files with a chosen extension and records each one in a static list.
 * DeleteTempFiles later removes every recorded file in one pass and then empties the list.
 */
using System.Collections.Generic;
using System.IO;

namespace WordApp.Utils
{
    public static class PathUtils
    {
        static readonly string tempFileExtension = ".tmp";
        private static List<string> TempFiles { get; } = new List<string>();

        public static string CreateTempFileWithExtension(string extension)
        {
            string tempFile = Path.GetTempFileName();
            // GetTempFileName creates an empty .tmp file. Swapping the extension in the path and
            // moving the file keeps that file on disk under the new name.
            string result = tempFile.Replace(tempFileExtension, extension);
            File.Move(tempFile, result);
            TempFiles.Add(result);
            return result;
        }

        public static void DeleteTempFiles()
        {
            foreach (var file in TempFiles)
            {
                // Failures are swallowed so that one locked or missing file does not stop the
                // rest. The list is cleared regardless, so failed deletions are not retried.
                try
                {
                    File.Delete(file);
                }
                catch
                {
                    // ignored
                }
            }

            TempFiles.Clear();
        }
    }
}
