using MiraLor.Controls.SideBars.ThemesSideBar;

namespace MiraLor
{
    /// <summary>
    /// One entry of a font list: a font family name, or a theme font (the major or minor font of a
    /// script) shown under the name it currently resolves to.
    /// </summary>
    public class FontListItemViewModel : ViewModelBase
    {
        public enum EFontListItemType
        {
            /// <summary>A font family chosen by name.</summary>
            Normal,
            /// <summary>The theme's headings font.</summary>
            Major,
            /// <summary>The theme's body font.</summary>
            Minor,
            /// <summary>A font installed on the system, offered outside the document's lists.</summary>
            SYSTEM,
        }

        /// <summary>
        /// The list the entry belongs to: the ordinary font lists, or the fonts offered for symbols.
        /// </summary>
        public enum EFontListItemCollection
        {
            Fonts,
            Symbols,
        }

        public FontListItemViewModel(string fontName, EFontListItemType fontType, FontScriptType scriptType)
            : this(fontName, fontType, scriptType, EFontListItemCollection.Fonts)
        {
        }

        public FontListItemViewModel(string fontName, EFontListItemType fontType, FontScriptType scriptType, EFontListItemCollection collection)
        {
            FontName = fontName;
            FontType = fontType;
            ScriptType = scriptType;
            Collection = collection;
        }

        public string FontName { get; }

        public EFontListItemType FontType { get; }

        public FontScriptType ScriptType { get; }

        public EFontListItemCollection Collection { get; }

        /// <summary>
        /// A plain font entry for the family name; null for a null or empty name.
        /// </summary>
        public static FontListItemViewModel FromString(string fontName)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return null;
            }

            return new FontListItemViewModel(fontName, EFontListItemType.Normal, FontScriptType.Latin);
        }

        public override bool Equals(object obj)
        {
            return obj is FontListItemViewModel other
                && other.FontName == FontName
                && other.FontType == FontType
                && other.ScriptType == ScriptType;
        }

        public override int GetHashCode()
        {
            return (FontName ?? string.Empty).GetHashCode() ^ ((int)FontType << 4) ^ (int)ScriptType;
        }
    }
}
