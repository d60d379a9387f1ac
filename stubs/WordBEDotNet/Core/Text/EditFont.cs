// Stands in for the native document engine: a font as the editors hold it.
namespace quarefen.wordbe
{
    /// <summary>
    /// A font of the document: a family by name, or one of the theme's fonts (major for
    /// headings, minor for body text) for a script. Two EditFonts are equal when they name the
    /// same font.
    /// </summary>
    public partial class EditFont
    {
        public enum FontType
        {
            None,
            FontFamilyName,
            MajorThemeFont,
            MinorThemeFont
        }

        private FontType _type;
        private string _familyName = string.Empty;
        private ThemeFontId _themeFont;

        public EditFont()
        {
            _type = FontType.None;
        }

        public static EditFont createFamilyName(string familyName)
        {
            return new EditFont { _type = FontType.FontFamilyName, _familyName = familyName ?? string.Empty };
        }

        public static EditFont createThemeFont(ThemeFontId themeFont)
        {
            bool major = themeFont == ThemeFontId.first || themeFont == ThemeFontId.majorAscii || themeFont == ThemeFontId.majorBidi;
            return new EditFont { _type = major ? FontType.MajorThemeFont : FontType.MinorThemeFont, _themeFont = themeFont };
        }

        public FontType getType()
        {
            return _type;
        }

        /// <summary>
        /// The family name of a font named by family; empty for a theme font.
        /// </summary>
        public string getFontFamilyName()
        {
            return _familyName;
        }

        public bool isEastAsian()
        {
            return IsTheme && (_themeFont == ThemeFontId.first || _themeFont == ThemeFontId.minorEastAsia);
        }

        public bool isComplex()
        {
            return IsTheme && (_themeFont == ThemeFontId.majorBidi || _themeFont == ThemeFontId.minorBidi);
        }

        private bool IsTheme => _type == FontType.MajorThemeFont || _type == FontType.MinorThemeFont;

        /// <summary>
        /// The script number the theme answers fonts for (1 Latin, 2 East Asian, 3 complex).
        /// </summary>
        internal int Script => isEastAsian() ? 2 : isComplex() ? 3 : 1;

        public override bool Equals(object obj)
        {
            EditFont other = obj as EditFont;
            return other != null && other._type == _type && other._familyName == _familyName && (!IsTheme || other._themeFont == _themeFont);
        }

        public override int GetHashCode()
        {
            return ((int)_type * 397) ^ _familyName.GetHashCode() ^ (IsTheme ? (int)_themeFont << 4 : 0);
        }
    }
}
