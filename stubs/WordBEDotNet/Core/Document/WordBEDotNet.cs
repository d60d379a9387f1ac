// Stands in for the native document engine: the engine's global functions.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace quarefen.wordbe
{
    /// <summary>
    /// The engine's global functions: the load check, logging, languages and units.
    /// </summary>
    public static partial class WordBEDotNet
    {
        /// <summary>
        /// The id the engine gives where there is no object (no graphic, no comment thread).
        /// </summary>
        public const int INVALID_OBJECT_ID = -1;

        private static readonly List<LogWriter> _logs = new List<LogWriter>();

        /// <summary>
        /// Answers 42 when the engine is loaded, as it always is here.
        /// </summary>
        public static int CheckLoad()
        {
            return 42;
        }

        public static void AddLog(LogWriter log)
        {
            lock (_logs)
            {
                if (log != null && !_logs.Contains(log))
                {
                    _logs.Add(log);
                }
            }
        }

        public static void RemoveLog(LogWriter log)
        {
            lock (_logs)
            {
                _logs.Remove(log);
            }
        }

        /// <summary>
        /// Writes a line to every log added.
        /// </summary>
        internal static void Log(string message)
        {
            LogWriter[] logs;
            lock (_logs)
            {
                logs = _logs.ToArray();
            }
            foreach (LogWriter log in logs)
            {
                log.WriteLog(message);
            }
        }

        public static void enableTrackChangesLocalization()
        {
        }

        internal static UnitConverter.Units CurrentUnits { get; private set; } = UnitConverter.Units.Inches;

        public static void setCurrentUnits(UnitConverter.Units units)
        {
            CurrentUnits = units;
        }

        /// <summary>
        /// The language code (LCID) of an ISO name such as "en-US"; first is false for an unknown name.
        /// </summary>
        public static BoolIntPair isoPairToLangCode(string isoName)
        {
            try
            {
                return new BoolIntPair(true, CultureInfo.GetCultureInfo(isoName).LCID);
            }
            catch (CultureNotFoundException)
            {
                return new BoolIntPair(false, 0);
            }
        }

        /// <summary>
        /// True for a keyboard layout (or language code) of a right-to-left language.
        /// </summary>
        public static bool isRightToLeft(int languageCode)
        {
            try
            {
                return CultureInfo.GetCultureInfo(languageCode & 0xFFFF).TextInfo.IsRightToLeft;
            }
            catch (CultureNotFoundException)
            {
                return false;
            }
        }

        private static readonly string[] VerticalLanguages = { "ja", "zh", "ko", "mn" };

        /// <summary>
        /// True for the languages that can be typed vertically (East Asian).
        /// </summary>
        public static bool isLanguageVerticallyTyped(string cultureName)
        {
            string language = (cultureName ?? "").Split('-')[0].ToLowerInvariant();
            return VerticalLanguages.Contains(language);
        }

        /// <summary>
        /// The ISO names of the languages the engine knows (proofing and text language lists).
        /// </summary>
        public static StringVector availableIsoLanguageCodes()
        {
            StringVector codes = new StringVector();
            foreach (string name in CultureInfo.GetCultures(CultureTypes.SpecificCultures).Select(c => c.Name).Where(n => n.Length > 0).OrderBy(n => n))
            {
                codes.Add(name);
            }
            return codes;
        }

        public static TabElement createTabElement(TabElementAlignment alignment, int positionTw, TabElementLeader leader)
        {
            return new TabElement(alignment, positionTw, leader);
        }

        /// <summary>
        /// A client of the collaboration proxy. Collaboration runs through a service that is not
        /// here, so the client answers that the file has no session.
        /// </summary>
        public static ProxyClient createProxyClient(string proxyUrl)
        {
            return new ProxyClient(proxyUrl);
        }

        public static FileConnectionResult tryConnectForFile(ProxyClient client, string documentId)
        {
            return new FileConnectionResult();
        }
    }
}
