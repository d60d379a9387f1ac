// Stand-in for the application's telemetry service (events and exceptions sent to the telemetry
// server). Here they go to the application log; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.Telemetry
{
    public class MsTelemetry
    {
        private static readonly MsTelemetry _instance = new MsTelemetry();

        protected MsTelemetry()
        {
        }

        public static MsTelemetry Instance => _instance;

        /// <summary>
        /// Logs the event with its parameters and properties.
        /// </summary>
        public static void SendEvent(string name, Dictionary<string, object> parameters, Dictionary<string, string> properties,
            SeverityLevel severityLevel)
        {
            TelemetryLog.Write("Event", name,
                TelemetryLog.AsStrings(parameters).Concat(properties ?? new Dictionary<string, string>()), severityLevel);
        }

        /// <summary>
        /// Logs the event; immediate asks the real service to send it at once, which makes no
        /// difference to the log.
        /// </summary>
        public void SendEvent(string name, Dictionary<string, object> parameters, Dictionary<string, string> properties,
            SeverityLevel severityLevel, bool immediate)
        {
            SendEvent(name, parameters, properties, severityLevel);
        }

        public void SendException(Exception exception)
        {
            TelemetryLog.Write("Exception", exception?.GetType().FullName,
                new[] { new KeyValuePair<string, string>("Message", exception?.Message) }, SeverityLevel.Error);
        }
    }
}
