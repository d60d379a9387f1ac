using System;
using System.IO;
using System.Text;

namespace OfficeSuite.Logging
{
    /// <summary>
    /// Keeps the application's log file: lines are appended to it, and when it grows past
    /// MaxFileSize it becomes the previous log (replacing the one before) and a new file starts.
    /// </summary>
    public class LoggerWriterFileManager
    {
        public const long MaxFileSize = 2 * 1024 * 1024;

        private readonly object syncRoot = new object();

        public LoggerWriterFileManager(string logDirectory, string fileName)
        {
            LogFilePath = Path.Combine(logDirectory, fileName);
            PreviousLogFilePath = Path.Combine(logDirectory, Path.GetFileNameWithoutExtension(fileName) + ".old" + Path.GetExtension(fileName));
        }

        public string LogFilePath { get; }

        public string PreviousLogFilePath { get; }

        /// <summary>
        /// Appends a line; a file that cannot be written loses the line rather than stopping the
        /// caller.
        /// </summary>
        public void WriteLine(string line)
        {
            lock (syncRoot)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    var file = new FileInfo(LogFilePath);
                    if (file.Exists && file.Length > MaxFileSize)
                    {
                        File.Copy(LogFilePath, PreviousLogFilePath, true);
                        File.Delete(LogFilePath);
                    }

                    File.AppendAllText(LogFilePath, line + Environment.NewLine, Encoding.UTF8);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
