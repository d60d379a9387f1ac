// Stand-in for the telemetry client (DrareTor) that sends messages and events to the telemetry
// server. Here messages and events go to the application log; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.Telemetry
{
    public static class DrareTor
    {
        public static void SendMessage(string message, SeverityLevel severityLevel)
        {
            TelemetryLog.Write("Message", message, null, severityLevel);
        }

        public static void SendEvent(string name, Dictionary<string, object> data, Dictionary<string, string> tags,
            SeverityLevel severityLevel)
        {
            TelemetryLog.Write("Event", name, TelemetryLog.AsStrings(data).Concat(tags ?? new Dictionary<string, string>()),
                severityLevel);
        }
    }
}
