// Stand-in for the crash reporter's file attachments: files registered here would be attached to
// a crash report sent to the server. Nothing is sent; registering and unregistering only write to
// the application log.
using QuareFen.Logging;

namespace QuareFen.Telemetry
{
    public static class ErrorReporting
    {
        /// <summary>
        /// Registers a file to attach to a crash report under the name, for up to the given number
        /// of days.
        /// </summary>
        public static void RegisterFile(string path, string name, int days)
        {
            Log.WriteDebug("ErrorReporting", "Registered {0} as {1} for {2} days", path, name, days);
        }

        public static void UnregisterFile(string path)
        {
            Log.WriteDebug("ErrorReporting", "Unregistered {0}", path);
        }
    }
}
