using MiraLor;
using MiraLor.Controls.SideBars.ThemesSideBar;
using quarefen.wordbe;
using EFontListItemType = MiraLor.FontListItemViewModel.EFontListItemType;

namespace WordApp.DocProperties
{
    /// <summary>
    /// Wraps the theme of the open document: its colours are read through Theme, and its heading
    /// and body fonts by script. The document view model owns the theme and releases it with
    /// DisposeTheme when the document changes.
    /// </summary>
    public class DocumentThemeViewModel : ViewModelBase
    {
        public DocumentThemeViewModel(WBEDocumentTheme theme)
        {
            Theme = theme;
        }

        public WBEDocumentTheme Theme { get; private set; }

        /// <summary>
        /// The theme's headings font (Major) or body font (Minor) for the script; null for any
        /// other list item type or when there is no theme.
        /// </summary>
        public string GetThemeFontName(EFontListItemType fontType, FontScriptType script)
        {
            if (Theme == null)
            {
                return null;
            }

            switch (fontType)
            {
                case EFontListItemType.Major:
                    return Theme.getMajorFontName((int)script);
                case EFontListItemType.Minor:
                    return Theme.getMinorFontName((int)script);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Releases the engine theme; Theme reads null afterwards.
        /// </summary>
        public void DisposeTheme()
        {
            Theme?.Dispose();
            Theme = null;
            NotifyPropertyChanged(nameof(Theme));
        }
    }
}
