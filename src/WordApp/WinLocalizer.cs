/*
 * Bridges the library's localization callbacks to the application's localizer registry. A null
 * lookup comes back as an empty string. The requested language is ignored in favor of the current
 * UI language. Date templates are formatted by DateTimeFromTemplateInString.
 */
using quarefen.wordbe;

using MiraLor;

using OfficeSuite.Localization;
using MSLocalization = OfficeSuite.Localization;

namespace WordApp
{
    class WinLocalizer : StringToStdStringLocalizerAdapter
    {
        public override string localizeString(string lstr)
        {
            string result = LocalizersRegistry.Localize(lstr);
            return result != null ? result : "";
        }

        public override string localizeString(string lstr, string language)
        {
            return this.localizeString(lstr);
        }

        public override string getCurrentUILanguage()
        {
            return FourLetterLanguageProvider.Instance.Code;
        }

        public override string getLocalizedDateTimeFromTemplateInString(string templateStr, long dateTime, string localeCode)
        {
            return DateTimeFromTemplateInString.Localize(templateStr, dateTime, localeCode, null);
        }
    }
}
