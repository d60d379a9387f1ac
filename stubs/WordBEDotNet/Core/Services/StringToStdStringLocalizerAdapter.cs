// Stands in for the native document engine: the engine's string localization service.
namespace quarefen.wordbe
{
    public partial class StringToStdStringLocalizerAdapter : EngineObject
    {
        /// <summary>
        /// The program's localizer: the engine's own strings (track changes balloons, field
        /// texts) are localized through it.
        /// </summary>
        internal static StringToStdStringLocalizerAdapter Current { get; private set; }

        public static void setLocalizer(StringToStdStringLocalizerAdapter localizer)
        {
            Current = localizer;
        }

        public virtual string getCurrentUILanguage()
        {
            return "en-US";
        }

        public virtual string getLocalizedDateTimeFromTemplateInString(string templateStr, long dateTime, string localeCode)
        {
            return null;
        }

        public virtual string localizeString(string lstr)
        {
            return lstr;
        }

        public virtual string localizeString(string lstr, string language)
        {
            return lstr;
        }
    }
}
