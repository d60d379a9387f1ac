/*
 * Platform services handed to the word library. A charset converter re-encodes a whole file with
 * .NET encodings and reports any failure as false instead of throwing. Telemetry and analytics
 * adapters pass library calls on to the app's own services. WordBeUtils has helpers that convert
 * print page ranges, points and cursor hits into library types.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiraLor.Utils.Analytics;
using quarefen.wordbe;
using File = quarefen.wordbe.File;

namespace WordApp.Utils
{
    /// <summary>
    /// The accurate mapping of other encodings platform specific
    /// </summary>
    class WindowsCharsetConverter : ISystemCharsetConverter
    {
        public override bool convert(string inCharset, string outCharset, File inFile, File outFile)
        {
            try
            {
                // Encoding.GetEncoding throws for unknown names rather than returning null, so it
                // is the catch below that turns an unknown charset into false.
                var inputEncoding = Encoding.GetEncoding(inCharset);
                var outputEncoding = Encoding.GetEncoding(outCharset);
                if (inputEncoding == null || outputEncoding == null)
                    return false;

                // The whole input file is read into memory and converted in one pass.
                var converted = Encoding.Convert(inputEncoding, outputEncoding, System.IO.File.ReadAllBytes(inFile.getPath()));

                System.IO.File.WriteAllBytes(outFile.getPath(), converted);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    static class WordBeUtils
    {
        /// <summary>
        /// A null list gives null; each PageRange becomes one Range with both ends rebased.
        /// </summary>
        public static RangesVector ListToRangesVector(List<System.Windows.Controls.PageRange> list)
        {
            if (list == null)
                return null;
            RangesVector rv = new RangesVector();
            foreach (var i in list)
            {
                rv.Add(new Range(RebasePageIdx(i.PageFrom), RebasePageIdx(i.PageTo)));
            }
            return rv;
        }

        /// <summary>
        /// Turns a 1-based page number into a 0-based index: page 1 gives 0 and page 5 gives 4.
        /// int.MaxValue maps to uint.MaxValue, and values below 1 clamp to 0.
        /// </summary>
        private static uint RebasePageIdx(int pageIdx)
        {
            if (pageIdx == int.MaxValue) return uint.MaxValue;
	        if (pageIdx < 1) return 0;
	        return (uint)(pageIdx - 1);
        }
        public static bool IsHittingMainTextGraphic(this Cursor c)
        {
            // True only when a graphic id is hit, where a negative id counts as no hit, and the
            // hit lies in that graphic's main text area.
            return c.getHitGraphicId() > -1 && c.getHitGraphicArea() == HitGraphicArea.MAIN_TEXT_AREA;
        }

        public static WBEPoint AsWBEPoint(this System.Windows.Point pt)
        {
            // Coordinates narrow from double to float.
            return new WBEPoint((float)pt.X, (float)pt.Y);
        }
    }

    internal class WordLibTelemetry : ITelemetry
    {
        /// <summary>
        /// Debug maps to Verbose, and any level not listed also falls back to Verbose.
        /// </summary>
        public static QuareFen.Telemetry.SeverityLevel FromLibSeverityLevel(quarefen.wordbe.SeverityLevel level)
        {
            switch (level)
            {
                case quarefen.wordbe.SeverityLevel.Debug:
                    return QuareFen.Telemetry.SeverityLevel.Verbose;
                case quarefen.wordbe.SeverityLevel.Info:
                    return QuareFen.Telemetry.SeverityLevel.Information;
                case quarefen.wordbe.SeverityLevel.Warning:
                    return QuareFen.Telemetry.SeverityLevel.Warning;
                case quarefen.wordbe.SeverityLevel.Error:
                    return QuareFen.Telemetry.SeverityLevel.Error;
                case quarefen.wordbe.SeverityLevel.Critical:
                    return QuareFen.Telemetry.SeverityLevel.Critical;
                default:
                    return QuareFen.Telemetry.SeverityLevel.Verbose;
            }
        }

        public override void sendMessage(string message, quarefen.wordbe.SeverityLevel severityLevel)
        {
            QuareFen.Telemetry.DrareTor.SendMessage(message, FromLibSeverityLevel(severityLevel));
        }

        public override void sendEvent(string message, MapStringString data, MapStringString tags, quarefen.wordbe.SeverityLevel severityLevel)
        {
            // Data values are copied into an object-valued dictionary, while tags are copied as
            // strings, matching the parameter types SendEvent takes.
            var sharedData = new Dictionary<string, object>();
            foreach (string key in data.Keys)
                sharedData[key] = data[key];

            var sharedTags = new Dictionary<string, string>(tags);
            QuareFen.Telemetry.DrareTor.SendEvent(message, sharedData, sharedTags, FromLibSeverityLevel(severityLevel));
        }
    } 

    class WordLibAnalytics : IAnalytics
    {
        readonly IGA4Analytics GA4Analytics;

        public WordLibAnalytics(IGA4Analytics ga4Analytics)
        {
            GA4Analytics = ga4Analytics;
        }

        public override void TrackUnknownXmlTag(string tagName, int occurrence)
        {
            // Not implemented
        }

        public override void TrackDocumentOpenedWithMissingFonts(string fileExtension)
        {
            GA4Analytics.TrackDocumentOpenedWithMissingFonts(fileExtension);
        }

        public override void TrackMissingFont(string fileExtension, string fontName)
        {
            GA4Analytics.TrackMissingFont(fileExtension, fontName);
        }
    }
}
