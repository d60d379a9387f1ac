/*
 * Forwards library log lines to the application log under the "C++" category, after trimming
 * trailing spaces, carriage returns and line feeds. The two switches are getter-only properties
 * with fixed initial values, so lines go through WriteRelease unless the initializers change.
 */
using System;
using quarefen.wordbe;
using QuareFen.Logging;

namespace WordApp
{
    class WordLog : LogWriter
    {
        private static bool ReleaseMode
        {
            get;
        } = true;

        private static bool DisableLibraryLog
        {
            get;
        } = false;

        public override void WriteLog(string message)
        {
            if (DisableLibraryLog)
                return;

            char[] trim = new char[] { ' ', '\n', '\r' };
            message = message.TrimEnd(trim);

            if (ReleaseMode)
            {
                // The message is an argument to "{0}" rather than the format string itself, so
                // braces inside it are not read as placeholders.
                Log.WriteRelease("C++", "{0}", message);
            }
            else
            {
                Log.WriteDebug("C++", "{0}", message);
            }
        }
    }
}
