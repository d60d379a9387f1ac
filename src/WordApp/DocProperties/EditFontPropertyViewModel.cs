/*
 * Connects a font picker's FontListItemViewModel to an optional document font stored as an
 * EditFont. Reading converts the stored EditFont into a list item, naming theme fonts through the
 * document's theme view model, and falls back to the regular font name when nothing is stored.
 * Writing converts the list item back, stores it and calls Update. Execute sends the converted
 * font to the delegate unless Update is running.
 */
using System;
using quarefen.wordbe;
using static MiraLor.FontListItemViewModel;
using MiraLor.Controls.SideBars.ThemesSideBar;

namespace WordApp.DocProperties
{
    public class EditFontPropertyViewModel : AnyPropertyViewModel<EditFontOptionalProperty, MiraLor.FontListItemViewModel, SetEditFontValueDelegate>
    {
        public bool CanUnsetValue { get; set; } = true;

        public override MiraLor.FontListItemViewModel Value
        {
            get => GetFontListItem();
            set
            {
                if (_valueGetter != null)
                {
                    // Null only unsets when CanUnsetValue; otherwise it leaves the font as it is.
                    if (value == null && CanUnsetValue)
                        _valueGetter.unsetValue();
                    else if (value != null)
                        _valueGetter.setValue(FontListItemToEditFont(value));
                }

                Update();
            }
        }

        public WordDocumentViewModel DocumentViewModel { get; }
        public StringPropertyViewModel RegularFontName { get; }

        public EditFontPropertyViewModel(string propertyName, IPropertyUpdateCollection notifyUpdate, StringPropertyViewModel regularFontName, SetEditFontValueDelegate t,
            EditFontOptionalProperty valueGetter, WordDocumentViewModel documentViewModel, Predicate<object> canSetValue)
            : base(propertyName, notifyUpdate, t, valueGetter ?? new EditFontOptionalProperty(), canSetValue)
        {
            DocumentViewModel = documentViewModel;
            RegularFontName = regularFontName;
        }

        public static EditFont FontListItemToEditFont(MiraLor.FontListItemViewModel fontListItem)
        {
            // Major and minor theme entries map to the theme font id for their script, with Latin
            // and any other script using the ASCII id; Major EastAsian maps to ThemeFontId.first.
            // Normal entries become a family name, and any other type gives null, which the Value
            // setter would then store.
            switch (fontListItem.FontType)
            {
                case EFontListItemType.Major:
                    switch (fontListItem.ScriptType)
                    {
                        case FontScriptType.EastAsian:
                            return EditFont.createThemeFont(ThemeFontId.first);
                        case FontScriptType.Complex:
                            return EditFont.createThemeFont(ThemeFontId.majorBidi);
                        case FontScriptType.Latin:
                        default:
                            return EditFont.createThemeFont(ThemeFontId.majorAscii);
                    }
                case EFontListItemType.Minor:
                    switch (fontListItem.ScriptType)
                    {
                        case FontScriptType.EastAsian:
                            return EditFont.createThemeFont(ThemeFontId.minorEastAsia);
                        case FontScriptType.Complex:
                            return EditFont.createThemeFont(ThemeFontId.minorBidi);
                        case FontScriptType.Latin:
                        default:
                            return EditFont.createThemeFont(ThemeFontId.minorAscii);
                    }
                case EFontListItemType.Normal:
                    return EditFont.createFamilyName(fontListItem.FontName);
                default:
                    return null;
            }
        }

        public MiraLor.FontListItemViewModel EditFontToFontListItem(EditFont editFont)
        {
            // The script check tries EastAsian, then Complex, else Latin; it only matters for
            // theme fonts, because family-name fonts are always reported as Latin.
            var scriptType = editFont.isEastAsian() ? FontScriptType.EastAsian : editFont.isComplex() ? FontScriptType.Complex : FontScriptType.Latin;

            switch (editFont.getType())
            {
                case EditFont.FontType.FontFamilyName:
                    return new MiraLor.FontListItemViewModel(editFont.getFontFamilyName(), EFontListItemType.Normal, FontScriptType.Latin);
                case EditFont.FontType.MajorThemeFont:
                    // Theme font names come from DocumentViewModel.WordDocumentThemeViewModel, so
                    // these two branches need a document view model with a theme view model.
                    return new MiraLor.FontListItemViewModel(ThemeFontName(EFontListItemType.Major, scriptType), EFontListItemType.Major, scriptType);
                case EditFont.FontType.MinorThemeFont:
                    return new MiraLor.FontListItemViewModel(ThemeFontName(EFontListItemType.Minor, scriptType), EFontListItemType.Minor, scriptType);
                default:
                    return null;
            }
        }

        private bool onUpdating = false;

        public override void Update()
        {
            // The flag stays raised across base.Update, so an Execute call made during it does not
            // push the font back to the delegate.
            onUpdating = true;
            base.Update();
            onUpdating = false;
        }

        public MiraLor.FontListItemViewModel GetFontListItem()
        {
            if (_valueGetter != null && _valueGetter.hasValue())
            {
                var editFont = _valueGetter.value();
                return EditFontToFontListItem(editFont);
            }

            // With nothing stored, the picker shows the regular font name as a plain Latin family
            // entry.
            return new MiraLor.FontListItemViewModel(RegularFontName.Value, EFontListItemType.Normal, FontScriptType.Latin);
        }

        public override void Execute(object parameter)
        {
            // Only FontListItemViewModel parameters reach the delegate, converted by
            // FontListItemToEditFont; base.Execute runs for every parameter.
            if (!onUpdating && _t != null && parameter != null && parameter is MiraLor.FontListItemViewModel value)
            {
                _t(FontListItemToEditFont(value));
            }

            base.Execute(parameter);
        }

        private string ThemeFontName(EFontListItemType fontType, FontScriptType script)
        {
            return DocumentViewModel.WordDocumentThemeViewModel.GetThemeFontName(fontType, script);
        }
    }
}
