using System.Globalization;

namespace MiraLor
{
    /// <summary>
    /// One language of the language dialog: its Windows language code, its ISO name (en-US) and
    /// whether its spelling can be checked.
    /// </summary>
    public class LanguageItemViewModel
    {
        public LanguageItemViewModel(CultureInfo culture, bool isSpellChecked)
        {
            LangCode = culture.LCID;
            IsoName = culture.Name;
            DisplayName = culture.DisplayName;
            IsSpellChecked = isSpellChecked;
        }

        public int LangCode { get; }

        public string IsoName { get; }

        public string DisplayName { get; }

        public bool IsSpellChecked { get; }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
