// Stand-in for the telemetry service: where telemetry, analytics and crash-report data go
// instead of a server. Everything is written to the application log; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using QuareFen.Logging;

namespace QuareFen.Telemetry
{
    /// <summary>
    /// Writes telemetry data to the application log.
    /// </summary>
    public static class TelemetryLog
    {
        private const string Tag = "Telemetry";

        /// <summary>
        /// Writes one entry: errors and critical entries to the release log, the rest to the debug
        /// log. Null dictionaries count as empty.
        /// </summary>
        public static void Write(string kind, string name, IEnumerable<KeyValuePair<string, string>> values, SeverityLevel level)
        {
            string text = Describe(values);
            if (level >= SeverityLevel.Error)
            {
                Log.WriteRelease(Tag, "{0} {1} [{2}] {3}", kind, name, level, text);
            }
            else
            {
                Log.WriteDebug(Tag, "{0} {1} [{2}] {3}", kind, name, level, text);
            }
        }

        /// <summary>
        /// The values as "key=value" pairs separated by commas.
        /// </summary>
        public static string Describe(IEnumerable<KeyValuePair<string, string>> values)
        {
            return values == null ? string.Empty : string.Join(", ", values.Select(v => v.Key + "=" + v.Value));
        }

        /// <summary>
        /// The values of an object dictionary as strings.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> AsStrings<TKey>(IDictionary<TKey, object> values)
        {
            return values == null
                ? Enumerable.Empty<KeyValuePair<string, string>>()
                : values.Select(v => new KeyValuePair<string, string>(Convert.ToString(v.Key), Convert.ToString(v.Value)));
        }
    }
}
