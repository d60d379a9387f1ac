using System;
using System.Diagnostics;
using System.Globalization;
using OfficeSuite.Logging;

namespace QuareFen.Logging
{
    /// <summary>
    /// The application's log: each line carries the time, the level and a tag. Lines go to the
    /// trace listeners and, once FileManager is set, to the log file. Debug lines are written only
    /// while DebugEnabled is on (by default in debug builds or under a debugger).
    /// </summary>
    public static class Log
    {
#if DEBUG
        private static bool debugEnabled = true;
#else
        private static bool debugEnabled = Debugger.IsAttached;
#endif

        public static bool DebugEnabled
        {
            get { return debugEnabled; }
            set { debugEnabled = value; }
        }

        /// <summary>
        /// The file that receives the log lines; null keeps the log in the trace listeners only.
        /// </summary>
        public static LoggerWriterFileManager FileManager { get; set; }

        public static void WriteDebug(string tag, string format, params object[] args)
        {
            if (DebugEnabled)
            {
                Write("DEBUG", tag, format, args);
            }
        }

        public static void WriteRelease(string tag, string format, params object[] args)
        {
            Write("INFO", tag, format, args);
        }

        public static void WriteError(string tag, string format, params object[] args)
        {
            Write("ERROR", tag, format, args);
        }

        /// <summary>
        /// Without arguments the text is written as it is, so braces in it need no escaping; a text
        /// that does not match its arguments is written with the arguments appended.
        /// </summary>
        private static void Write(string level, string tag, string format, object[] args)
        {
            string message = format ?? string.Empty;
            if (args != null && args.Length > 0)
            {
                try
                {
                    message = string.Format(CultureInfo.InvariantCulture, message, args);
                }
                catch (FormatException)
                {
                    message = message + " " + string.Join(" ", args);
                }
            }

            string line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}", DateTime.Now, level, tag, message);
            Trace.WriteLine(line);
            FileManager?.WriteLine(line);
        }
    }
}
