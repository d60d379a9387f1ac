/*
 * Passes each call unchanged to the static Log, so parts that receive ILogger as a service share
 * its levels, its debug switch and its file output.
 */
using QuareFen.Core.Contracts.Interfaces;

namespace QuareFen.Logging
{
    /// <summary>
    /// The application's log as a service: writes through Log.
    /// </summary>
    public class Logger : ILogger
    {
        public void WriteDebug(string tag, string format, params object[] args)
        {
            Log.WriteDebug(tag, format, args);
        }

        public void WriteRelease(string tag, string format, params object[] args)
        {
            Log.WriteRelease(tag, format, args);
        }

        public void WriteError(string tag, string format, params object[] args)
        {
            Log.WriteError(tag, format, args);
        }
    }
}
