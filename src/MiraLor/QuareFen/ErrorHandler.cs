using System;
using QuareFen.Logging;

namespace QuareFen
{
    /// <summary>
    /// Ready-made handlers for errors of work whose result nobody waits for.
    /// </summary>
    public static class ErrorHandler
    {
        /// <summary>
        /// Drops the error; it shows only in the debug log.
        /// </summary>
        public static void DoNothing(Exception exception)
        {
            Log.WriteDebug(nameof(ErrorHandler), "Ignored error: {0}", exception);
        }
    }
}
