// Stands in for the native document engine: the spell checker of the operating system.
namespace quarefen.wordbe
{
    /// <summary>
    /// The system's spell checker. The stand-in starts and supports the languages whose Hunspell
    /// dictionaries are present.
    /// </summary>
    public partial class WindowsSpellChecker : SpellChecker
    {
        private WindowsSpellChecker()
        {
        }

        public static WindowsSpellChecker create()
        {
            return new WindowsSpellChecker();
        }

        public bool isInitializedOk()
        {
            return true;
        }

        public void setDefaultLanguage(string language)
        {
            DefaultLanguage = string.IsNullOrEmpty(language) ? DefaultLanguage : language;
        }

        public String16Vector getSupportedLanguages()
        {
            return new String16Vector(Languages);
        }
    }
}
