// Stand-in for the analytics service (GA4 events sent to the analytics server). Here every event
// goes to the application log; nothing is sent.
using System;
using System.Collections.Generic;
using QuareFen.Telemetry;

namespace MiraLor.Utils.Analytics
{
    public class GA4Analytics : IGA4Analytics
    {
        public void TrackEvent(Enum eventName, Dictionary<Enum, object> parameters)
        {
            TelemetryLog.Write("Analytics", Convert.ToString(eventName), TelemetryLog.AsStrings(parameters),
                SeverityLevel.Information);
        }

        public void TrackDocumentOpenedWithMissingFonts(string fileExtension)
        {
            Track("document_opened_with_missing_fonts", "file_extension", fileExtension);
        }

        public void TrackMissingFont(string fileExtension, string fontName)
        {
            TelemetryLog.Write("Analytics", "missing_font", new Dictionary<string, string>
            {
                { "file_extension", fileExtension },
                { "font_name", fontName }
            }, SeverityLevel.Information);
        }

        public void TrackTranslateViewShown()
        {
            Track("translate_view_shown", null, null);
        }

        public void TrackAIAssistantViewShown()
        {
            Track("ai_assistant_view_shown", null, null);
        }

        private static void Track(string name, string key, string value)
        {
            var values = new Dictionary<string, string>();
            if (key != null)
            {
                values[key] = value;
            }

            TelemetryLog.Write("Analytics", name, values, SeverityLevel.Information);
        }
    }
}
