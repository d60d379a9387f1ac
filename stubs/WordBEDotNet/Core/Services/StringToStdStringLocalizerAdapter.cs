// Stands in for the native document engine: the engine's string localization service.
namespace quarefen.wordbe
{
    public partial class StringToStdStringLocalizerAdapter : EngineObject
    {
        /// <summary>
        /// The stand-in's own words are English; it keeps no localizer.
        /// </summary>
        public static void setLocalizer(StringToStdStringLocalizerAdapter localizer)
        {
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
