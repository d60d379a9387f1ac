// Stand-in for the analytics service's static entry point: events are handed to the registered
// IGA4Analytics (the logging stand-in); nothing is sent.
using System;
using System.Collections.Generic;

namespace MiraLor.Utils.Analytics
{
    public static class MSGA4Analytics
    {
        /// <summary>
        /// Reports the event to the registered analytics service; does nothing when none is
        /// registered.
        /// </summary>
        public static void TrackEvent(Enum eventName, Dictionary<Enum, object> parameters = null)
        {
            MiraLor.CommonServiceLocator.GA4Analytics?.TrackEvent(eventName, parameters);
        }
    }
}
