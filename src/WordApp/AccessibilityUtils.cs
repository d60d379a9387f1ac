/*
 * Shared helpers for the UI Automation providers. They cover diagnostic logging behind a flag,
 * flattening of rectangles into the double layout returned by bounding-rectangle queries, and
 * telemetry events that record unimplemented automation calls, text-provider creation and
 * exceptions. The static flags are read by the range and text providers to turn on incremental
 * range ids and debug rectangles.
 */
using QuareFen.Logging;
using QuareFen.Telemetry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace WordApp
{
    public class AccessibilityUtils
    {
        private const string TAG = "Accessibility";

        static internal bool LogAccessibility { get; }
        static internal bool LogIncrementalIds { get; }
        static internal bool ShowDebugRectangles { get; }

        /// <summary>
        /// Writes to the release log only when LogAccessibility is set or the caller passes forced;
        /// the providers' log output funnels through here.
        /// </summary>
        internal static void Log(string message, bool newLine = true, bool forced = false)
        {
            if (!LogAccessibility && !forced)
            {
                return;
            }
            QuareFen.Logging.Log.WriteRelease(TAG, message);
        }

        /// <summary>
        /// Flattens each Rect into four consecutive doubles X, Y, Width, Height, so two rectangles
        /// give an array of eight; null gives null and an empty array gives an empty result.
        /// </summary>
        internal static double[] RectArrayToDoubleArray(Rect[] rectArray)
        {
            if (rectArray == null)
            {
                return null;
            }
            var result = new double[rectArray.Length * 4];
            for (int i = 0, j = 0; i < rectArray.Length; i++)
            {
                result[j++] = rectArray[i].X;
                result[j++] = rectArray[i].Y;
                result[j++] = rectArray[i].Width;
                result[j++] = rectArray[i].Height;
            }
            return result;
        }

        /// <summary>
        /// Sends an information-level telemetry event naming the method, with the arguments joined
        /// by commas, e.g. (3, True) becomes "3, True"; no arguments or a null array give an empty
        /// Parameters value.
        /// </summary>
        internal static void TrackUnimplementedMethod(string methodName, params object[] args)
        {
            var dictionary = new Dictionary<string, string>
            {
                { "Method", methodName },
                { "Parameters", args != null && args.Length > 0
                            ? Convert.ToString(args.Aggregate((x, y) => string.Format("{0}, {1}", x, y)))
                            : string.Empty
                }
            };
            MsTelemetry.Instance.SendEvent("Accessibility: Unimplemented method called", null, dictionary, SeverityLevel.Information, false);
        }

        internal static void TrackTextProviderCreated()
        {
            MsTelemetry.Instance.SendEvent("Accessibility: Text provider created", null, null, SeverityLevel.Information, false);
        }

        internal static void TrackException(string message)
        {
            var dictionary = new Dictionary<string, string>
            {
                { "Message", message }
            };
            MsTelemetry.Instance.SendEvent("Accessibility: Exception", null, dictionary, SeverityLevel.Information, false);
        }
    }
}
