using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using MiraLor.Controls.SideBars.ThemesSideBar;

namespace MiraLor
{
    /// <summary>
    /// View model of the symbol dialog: the fonts installed on the system, the characters of the chosen
    /// font and the symbols picked recently. As a palette (<see cref="KeepsOpen"/>) each pick raises
    /// <see cref="SymbolInserted"/>; as a modal dialog the caller reads <see cref="SelectedSymbol"/> or
    /// <see cref="SelectedRecentSymbol"/> after OK.
    /// </summary>
    public class SymbolDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Value of <see cref="SelectedSymbol"/> and <see cref="SelectedRecentSymbol"/> when nothing is picked.
        /// </summary>
        public const int NoSymbol = -1;

        /// <summary>
        /// Most characters listed for one font, so that a large font still opens quickly.
        /// </summary>
        private const int MaxSymbolsPerFont = 2048;

        private const int MaxRecentSymbols = 20;

        /// <summary>
        /// Shared by every dialog of the session, the latest first.
        /// </summary>
        private static readonly ObservableCollection<SymbolItem> _recentSymbols = new ObservableCollection<SymbolItem>();

        private IReadOnlyList<string> _fontNames;
        private FontListItemViewModel _selectedFont;
        private IReadOnlyList<SymbolItem> _symbols = new SymbolItem[0];
        private int _selectedSymbol = NoSymbol;
        private int _selectedRecentSymbol = NoSymbol;

        /// <summary>
        /// Raised when a symbol is inserted from the palette.
        /// </summary>
        public event InsertCharacterHandler SymbolInserted;

        /// <summary>
        /// True when the dialog is a palette that stays open and inserts each pick; false when it is a
        /// modal dialog that returns one pick.
        /// </summary>
        public bool KeepsOpen { get; set; }

        /// <summary>
        /// The family names of the installed fonts, sorted.
        /// </summary>
        public IReadOnlyList<string> FontNames
        {
            get
            {
                return _fontNames ?? (_fontNames = Fonts.SystemFontFamilies
                    .Select(family => family.Source)
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .OrderBy(name => name, StringComparer.CurrentCultureIgnoreCase)
                    .ToList());
            }
        }

        public FontListItemViewModel SelectedFont
        {
            get { return _selectedFont; }
            set
            {
                if (!Equals(_selectedFont, value))
                {
                    _selectedFont = value;
                    _symbols = null;
                    NotifyPropertyChanged(nameof(SelectedFont));
                    NotifyPropertyChanged(nameof(SelectedFontName));
                    NotifyPropertyChanged(nameof(Symbols));
                }
            }
        }

        /// <summary>
        /// The selected font's family name; picking a name in the list selects that system font.
        /// </summary>
        public string SelectedFontName
        {
            get { return _selectedFont?.FontName; }
            set
            {
                if (value != SelectedFontName)
                {
                    SelectedFont = string.IsNullOrEmpty(value)
                        ? null
                        : new FontListItemViewModel(value, FontListItemViewModel.EFontListItemType.Normal,
                            FontScriptType.Undefined, FontListItemViewModel.EFontListItemCollection.Symbols);
                }
            }
        }

        /// <summary>
        /// The characters the selected font has a glyph for (none without a font).
        /// </summary>
        public IReadOnlyList<SymbolItem> Symbols
        {
            get { return _symbols ?? (_symbols = LoadSymbols(_selectedFont?.FontName)); }
        }

        public ObservableCollection<SymbolItem> RecentSymbols => _recentSymbols;

        /// <summary>
        /// Character code of the symbol picked in the font's list, or <see cref="NoSymbol"/>.
        /// </summary>
        public int SelectedSymbol
        {
            get { return _selectedSymbol; }
            set
            {
                if (_selectedSymbol != value)
                {
                    _selectedSymbol = value;
                    NotifyPropertyChanged(nameof(SelectedSymbol));
                    NotifyPropertyChanged(nameof(SelectedSymbolItem));
                    if (value != NoSymbol)
                    {
                        SelectedRecentSymbol = NoSymbol;
                    }
                }
            }
        }

        /// <summary>
        /// Character code of the symbol picked among the recent ones, or <see cref="NoSymbol"/>.
        /// </summary>
        public int SelectedRecentSymbol
        {
            get { return _selectedRecentSymbol; }
            set
            {
                if (_selectedRecentSymbol != value)
                {
                    _selectedRecentSymbol = value;
                    NotifyPropertyChanged(nameof(SelectedRecentSymbol));
                    NotifyPropertyChanged(nameof(SelectedRecentSymbolItem));
                    if (value != NoSymbol)
                    {
                        SelectedSymbol = NoSymbol;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="SelectedSymbol"/> as an entry of <see cref="Symbols"/>, for the list's selection.
        /// </summary>
        public SymbolItem SelectedSymbolItem
        {
            get { return Symbols.FirstOrDefault(item => item.Code == _selectedSymbol); }
            set { SelectedSymbol = value?.Code ?? NoSymbol; }
        }

        /// <summary>
        /// <see cref="SelectedRecentSymbol"/> as an entry of <see cref="RecentSymbols"/>.
        /// </summary>
        public SymbolItem SelectedRecentSymbolItem
        {
            get { return _recentSymbols.FirstOrDefault(item => item.Code == _selectedRecentSymbol); }
            set
            {
                SelectedRecentSymbol = value?.Code ?? NoSymbol;
                // A recent symbol carries its font, which becomes the selected one.
                if (value?.FontName != null)
                {
                    SelectedFontName = value.FontName;
                }
            }
        }

        /// <summary>
        /// The code that the dialog's pick stands for: the recent one if picked, else the font's one.
        /// </summary>
        public int PickedSymbol => _selectedRecentSymbol != NoSymbol ? _selectedRecentSymbol : _selectedSymbol;

        /// <summary>
        /// Records the pick among the recent symbols and, for a palette, raises <see cref="SymbolInserted"/>.
        /// </summary>
        public void InsertPicked()
        {
            int code = PickedSymbol;
            if (code == NoSymbol)
            {
                return;
            }

            AddRecent(code, SelectedFontName);
            if (KeepsOpen)
            {
                SymbolInserted?.Invoke(this, code, SelectedFont);
            }
        }

        private static void AddRecent(int code, string fontName)
        {
            SymbolItem existing = _recentSymbols.FirstOrDefault(item => item.Code == code && item.FontName == fontName);
            if (existing != null)
            {
                _recentSymbols.Remove(existing);
            }

            _recentSymbols.Insert(0, new SymbolItem(code, fontName));
            while (_recentSymbols.Count > MaxRecentSymbols)
            {
                _recentSymbols.RemoveAt(_recentSymbols.Count - 1);
            }
        }

        private static IReadOnlyList<SymbolItem> LoadSymbols(string fontName)
        {
            if (string.IsNullOrEmpty(fontName))
            {
                return new SymbolItem[0];
            }

            var codes = new SortedSet<int>();
            foreach (Typeface typeface in new FontFamily(fontName).GetTypefaces())
            {
                if (typeface.TryGetGlyphTypeface(out GlyphTypeface glyphs))
                {
                    foreach (int code in glyphs.CharacterToGlyphMap.Keys)
                    {
                        // Control characters and the surrogate range have nothing to show.
                        if (code >= 0x20 && (code < 0xD800 || code > 0xDFFF))
                        {
                            codes.Add(code);
                        }
                    }
                    break;
                }
            }

            return codes.Take(MaxSymbolsPerFont).Select(code => new SymbolItem(code, fontName)).ToList();
        }

        /// <summary>
        /// One character of a font, with the text that shows it.
        /// </summary>
        public class SymbolItem
        {
            public SymbolItem(int code, string fontName)
            {
                Code = code;
                FontName = fontName;
                Text = char.ConvertFromUtf32(code);
            }

            public int Code { get; }

            public string FontName { get; }

            public string Text { get; }

            public override string ToString()
            {
                return string.Format("U+{0:X4}", Code);
            }
        }
    }
}
