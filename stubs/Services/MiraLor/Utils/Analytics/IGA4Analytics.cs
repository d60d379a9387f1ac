// Stand-in for the analytics service (GA4 events): what the application reports to it.
using System;
using System.Collections.Generic;

namespace MiraLor.Utils.Analytics
{
    public interface IGA4Analytics
    {
        void TrackEvent(Enum eventName, Dictionary<Enum, object> parameters);

        void TrackDocumentOpenedWithMissingFonts(string fileExtension);

        void TrackMissingFont(string fileExtension, string fontName);

        void TrackTranslateViewShown();

        void TrackAIAssistantViewShown();
    }
}
