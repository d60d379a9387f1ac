namespace MiraLor
{
    /// <summary>
    /// Runs the insert-symbol palette: one modeless <see cref="SymbolDialog"/> that stays open and raises
    /// <see cref="InsertCharacter"/> for every symbol the user inserts, until the user closes it.
    /// </summary>
    public class InsertSymbolManager : ISymbolService
    {
        private readonly SymbolDialogViewModel _viewModel = new SymbolDialogViewModel { KeepsOpen = true };
        private SymbolDialog _dialog;

        public InsertSymbolManager()
        {
            _viewModel.SymbolInserted += (sender, symbol, font) => InsertCharacter?.Invoke(this, symbol, font);
        }

        /// <summary>
        /// Raised for each symbol inserted from the palette.
        /// </summary>
        public event InsertCharacterHandler InsertCharacter;

        /// <summary>
        /// Opens the palette (or brings it forward) showing the given font; a null font keeps the font
        /// shown last.
        /// </summary>
        public void RunInsertSymbol(FontListItemViewModel font)
        {
            if (font != null)
            {
                _viewModel.SelectedFontName = font.FontName;
            }

            ShowSymbolsDialog();
        }

        public void ShowSymbolsDialog()
        {
            if (_dialog != null)
            {
                _dialog.Activate();
                return;
            }

            _dialog = new SymbolDialog { DataContext = _viewModel };
            _dialog.Closed += (sender, e) => _dialog = null;
            _dialog.Show();
        }
    }
}
