/*
 * Exposes the character formatting of the current selection to the UI as lazily built property
 * view models, each reading one field of a shared SpanPropertiesEditor. Edits go through small
 * private setters that forward to an EditorView method, wrapped by CallAsyncAction into a change
 * command run through callAsyncTask. Update first refreshes the span editor from the editor and
 * then republishes every property, while ApplySpanProperties writes the whole edited span back in
 * one command. A static list of underline styles with two leading special entries backs
 * SelectedUnderlineStyle, which follows the Underline view model through a handler attached in the
 * constructor.
 */
using MiraLor;
using MiraLor.MeasurementUnits;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using OfficeSuite.Localization;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using WordApp.Dialogs.FontEdit.ViewModels;
using static WordApp.DocProperties.IntPropertyViewModel;
using System.Collections.Generic;
using System.Windows.Input;
using Dp = MiraLor.MeasurementUnits.DeviceIndependentPixels;

namespace WordApp.DocProperties
{
    public class FontPropertiesViewModel : BasePropertiesViewModel, IStyleProperty
    {
        /// <summary>
        /// Each property view model is created on first access by its public getter and then cached
        /// in one of these fields.
        /// </summary>
        private TogglePropertyViewModel _bold;
        private TogglePropertyViewModel _italic;
        private IntPropertyViewModel _underline;

        /// <summary>
        /// Duo view models combine two related flags, such as single and double strikethrough, and
        /// get no setter delegate.
        /// </summary>
        private ToggleDuoPropertyViewModel _strikethrough;
        private TogglePropertyViewModel _singleStrikethrough;
        private TogglePropertyViewModel _doubleStrikethrough;

        private ToggleDuoPropertyViewModel _script;
        private TogglePropertyViewModel _superscript;
        private TogglePropertyViewModel _subscript;

        private ToggleDuoPropertyViewModel _caps;
        private TogglePropertyViewModel _smallCaps;
        private TogglePropertyViewModel _allCaps;

        private TogglePropertyViewModel _hidden;

        private ColorPropertyViewModel _fontColor;

        private ColorPropertyViewModel _underlineColor;

        private ColorPropertyViewModel _tableShadeColor;

        private HighlightPropertyViewModel _highlightColor;

        private BoldItalicPropertyViewModel _fontStyle;

        private FloatPropertyViewModel _fontSize;

        private StringPropertyViewModel _fontName;
        private EditFontPropertyViewModel _editFont;
        private DelegateCommand _highlightCommand;

        private IntPropertyViewModel _languageCodeLatin;
        private IntPropertyViewModel _languageCodeComplex;
        private IntPropertyViewModel _languageCodeEastAsia;


        /// <summary>
        /// _limitInspection is passed to refreshSpanPropertiesEditor on every Update.
        /// </summary>
        private EditorView _editor;
        private SpanPropertiesEditor _spanPropertiesEditor;
        private bool _limitInspection;

        public FontPropertiesViewModel(WordDocumentViewModel documentViewModel, EditorView editor, SpanPropertiesEditor spanPropertiesEditor, bool limitInspection = true) : base(documentViewModel)
        {
            _editor = editor;
            _limitInspection = limitInspection;
            _spanPropertiesEditor = spanPropertiesEditor;

            // Runs after _spanPropertiesEditor is set, because it creates the Underline view
            // model, whose getter reads that field.
            AttachFontHandlers();
        }

        private async Task CallAsyncAction(Action action)
        {
            // Each setter routed through here runs as a ChangeCommand task under this name, so all
            // of them share callAsyncTask's handling of change commands.
            await _documentViewModel.callAsyncTask(action, CommandTypeFlags.ChangeCommand, "ApplyTextPropertiesAsynTask");
        }

        /// <summary>
        /// These overloads are async void, so the setters handed to the property view models return
        /// at once and nothing can await their completion. Each one captures its argument in a
        /// closure for CallAsyncAction.
        /// </summary>
        private async void CallAsync(ToggleDelegate toggleDelegate)
        {
            await CallAsyncAction(() =>
            {
                toggleDelegate();
            });
        }

        private async void CallAsync(SetStringValueDelegate setStringValueDelegate, string param)
        {
            await CallAsyncAction(() =>
            {
                setStringValueDelegate(param);
            });
        }

        private async void CallAsync(SetEditColorValueDelegate setEditColorValueDelegate,EditColor param)
        {
            await CallAsyncAction(() =>
            {
                setEditColorValueDelegate(param);
            });
        }

        private async void CallAsync(SetIntValueDelegate setIntValueDelegate, int param)
        {
            await CallAsyncAction(() =>
            {
                setIntValueDelegate(param);
            });
        }

        private async void CallAsync(SetFloatValueDelegate setFloatValueDelegate, float param)
        {
            await CallAsyncAction(() =>
            {
                setFloatValueDelegate(param);
            });
        }

        /// <summary>
        /// The shown state comes from _spanPropertiesEditor.bold, while ToggleBold only forwards
        /// the edit to the matching EditorView method; the other toggles below follow the same
        /// pattern.
        /// </summary>
        public TogglePropertyViewModel Bold
        {
            get => _bold ?? (_bold = new TogglePropertyViewModel("Bold", this, ToggleBold, _spanPropertiesEditor.bold, CanApplyProperty));
        }

        private void ToggleBold()
        {
            CallAsync(_editor.toggleBold);
        }

        public TogglePropertyViewModel Italic
        {
            get => _italic ?? (_italic = new TogglePropertyViewModel("Italic", this, ToggleItalic, _spanPropertiesEditor.italic, CanApplyProperty));
        }

        private void ToggleItalic()
        {
            CallAsync(_editor.toggleItalic);
        }

        public IntPropertyViewModel Underline
        {
            // Underline pairs the parameterless ToggleUnderline with the integer underline field;
            // the style itself is chosen through SelectedUnderlineStyle.
            get => _underline ?? (_underline = new IntPropertyViewModel("Underline", this, ToggleUnderline, _spanPropertiesEditor.underline, CanApplyProperty));
        }

        private void ToggleUnderline()
        {
            CallAsync(_editor.toggleUnderline);
        }

        public ToggleDuoPropertyViewModel Strikethrough
        {
            // Single and double strikethrough also have their own toggle view models, which read
            // the same two span fields as this one.
            get => _strikethrough ?? (_strikethrough = new ToggleDuoPropertyViewModel("duostrikethrough", this, _spanPropertiesEditor.singlestrikethrough, _spanPropertiesEditor.doublestrikethrough, CanApplyProperty));
        }

        public TogglePropertyViewModel SingleStrikethrough
        {
            get => _singleStrikethrough ?? (_singleStrikethrough = new TogglePropertyViewModel("SingleStrikethrough", this, ToggleSingleStrikeThrough, _spanPropertiesEditor.singlestrikethrough, CanApplyProperty));
        }

        private void ToggleSingleStrikeThrough()
        {
            CallAsync(_editor.toggleSingleStrikethrough);
        }

        public TogglePropertyViewModel DoubleStrikethrough
        {
            get => _doubleStrikethrough ?? (_doubleStrikethrough = new TogglePropertyViewModel("DoubleStrikethrough", this, ToggleDoubleStrikeThrough, _spanPropertiesEditor.doublestrikethrough, CanApplyProperty));
        }

        private void ToggleDoubleStrikeThrough()
        {
            CallAsync(_editor.toggleDoubleStrikethrough);
        }

        public ToggleDuoPropertyViewModel Script
        {
            get => _script ?? (_script = new ToggleDuoPropertyViewModel("duoscript", this, _spanPropertiesEditor.superscript, _spanPropertiesEditor.subscript, CanApplyProperty));
        }

        public TogglePropertyViewModel Superscript
        {
            get => _superscript ?? (_superscript = new TogglePropertyViewModel("Superscript", this, ToggleSuperscript, _spanPropertiesEditor.superscript, CanApplyProperty));
        }

        private void ToggleSuperscript()
        {
            CallAsync(_editor.toggleSuperscript);
        }

        public TogglePropertyViewModel Subscript
        {
            get => _subscript ?? (_subscript = new TogglePropertyViewModel("Subscript", this, ToggleSubscript, _spanPropertiesEditor.subscript, CanApplyProperty));
        }

        private void ToggleSubscript()
        {
            CallAsync(_editor.toggleSubscript);
        }

        public ToggleDuoPropertyViewModel Caps
        {
            // All caps is passed as the first flag and small caps as the second.
            get => _caps ?? (_caps = new ToggleDuoPropertyViewModel("Caps", this, _spanPropertiesEditor.allcaps, _spanPropertiesEditor.smallcaps, CanApplyProperty));
        }

        public TogglePropertyViewModel SmallCaps
        {
            get => _smallCaps ?? (_smallCaps = new TogglePropertyViewModel("SmallCaps", this, ToggleSmallCaps, _spanPropertiesEditor.smallcaps, CanApplyProperty));
        }

        private void ToggleSmallCaps()
        {
            CallAsync(_editor.toggleSmallCaps);
        }

        public TogglePropertyViewModel AllCaps
        {
            get => _allCaps ?? (_allCaps = new TogglePropertyViewModel("AllCaps", this, ToggleAllCaps, _spanPropertiesEditor.allcaps, CanApplyProperty));
        }

        private void ToggleAllCaps()
        {
            CallAsync(_editor.toggleAllCaps);
        }

        public TogglePropertyViewModel Hidden
        {
            get => _hidden ?? (_hidden = new TogglePropertyViewModel("Hidden", this, ToggleHidden, _spanPropertiesEditor.hidden, CanApplyProperty));
        }

        private void ToggleHidden()
        {
            CallAsync(_editor.toggleHidden);
        }

        public ColorPropertyViewModel FontColor
        {
            // FontColor reads fontColor2 and is given a red WordColorItem and
            // WordDocumentViewModel.LastColor.
            get => _fontColor ?? (_fontColor = new ColorPropertyViewModel("FontColor", this, setTextEditColor, _spanPropertiesEditor.fontColor2, _documentViewModel, new WordColorItem(System.Windows.Media.Colors.Red), WordDocumentViewModel.LastColor, CanApplyProperty));
        }

        private void setTextEditColor(EditColor color)
        {
            CallAsync(_editor.setTextEditColor, color);
        }

        // - underline color
        public ColorPropertyViewModel UnderlineColor
        {
            // Passes LastUnderlineColor, while FontColor and TableShadeColor both pass LastColor.
            get => _underlineColor ?? (_underlineColor = new ColorPropertyViewModel("UnderlineColor", this, setUnderlineEditColor, _spanPropertiesEditor.underlineColor2, _documentViewModel, new WordColorItem(System.Windows.Media.Colors.Red), WordDocumentViewModel.LastUnderlineColor, CanApplyProperty));
        }

        private void setUnderlineEditColor(EditColor color)
        {
            CallAsync(_editor.setUnderlineEditColor, color);
        }

        public ColorPropertyViewModel TableShadeColor
        {
            // No value source is passed, so this view model has no span field to read the current
            // shade from; only its setter acts.
            get => _tableShadeColor ?? (_tableShadeColor = new ColorPropertyViewModel("TableShadeColor", this, setTableShadeColor, null, _documentViewModel, new WordColorItem(System.Windows.Media.Colors.Red), WordDocumentViewModel.LastColor, CanApplyProperty));
        }

        public HighlightPropertyViewModel HighlightColor
        {
            // Uses SetHighlight as its setter, the same method HighlightCommand calls, with
            // fontHighlight as the value source.
            get => _highlightColor ?? (_highlightColor = new HighlightPropertyViewModel("HighlightColor", this, SetHighlight, _spanPropertiesEditor.fontHighlight, CanApplyProperty, WordDocumentViewModel.LastHighlightColor));
        }

        private void setTableShadeColor(EditColor colorName)
        {
            // An auto color goes through the auto-shade transaction, which takes no argument; any
            // other color is passed on as is.
            if (colorName.getType() == EditColor.ColorType.auto)
            {
                CallAsync(_editor.applyShadeAutoColorTransaction);
            }
            else
            {
                CallAsync(_editor.applyShadeColorTransaction,colorName);
            }
        }
        /// <summary>
        /// Combines the bold and italic fields and has no setter delegate of its own.
        /// </summary>
        public BoldItalicPropertyViewModel FontStyle
        {
            get => _fontStyle ?? (_fontStyle = new BoldItalicPropertyViewModel("FontStyle", this, _spanPropertiesEditor.bold, _spanPropertiesEditor.italic, CanApplyProperty));
        }

        public FloatPropertyViewModel FontSize
        {
            // Builds a FontSizePropertyViewModel but exposes it through the FloatPropertyViewModel
            // type.
            get => _fontSize ?? (_fontSize = new FontSizePropertyViewModel("FontSize", this, setFontSize, _spanPropertiesEditor.fontSize, CanApplyProperty));
        }

        private void setFontSize(float size)
        {
            CallAsync(_editor.setFontSize, size);
        }

        public StringPropertyViewModel FontName
        {
            get => _fontName ?? (_fontName = new StringPropertyViewModel("FontName", this, setFontName, _spanPropertiesEditor.fontName, CanApplyProperty));
        }

        private void setFontName(string font)
        {
            // Unlike the other setters, this one checks that a change command may run before
            // queuing it; otherwise the font name is dropped.
            if (DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand))
            {
                CallAsync(_editor.setFontFamilyName, font);              
            }
        }

        public EditFontPropertyViewModel EditFont
        {
            // Shares the FontName view model and takes setEditFontAsync, which returns a Task that
            // can be awaited, unlike the async void setters.
            get => _editFont ?? (_editFont = new EditFontPropertyViewModel("EditFont", this, FontName, setEditFontAsync, _spanPropertiesEditor.editFont, DocumentViewModel, CanApplyProperty));
        }

        private async Task setEditFontAsync(object font)
        {
            await CallAsyncAction(() =>
            {
                // The as cast hands null to setTextEditFont when font is not an EditFont.
                _editor.setTextEditFont(font as EditFont);
            });
        }

        public void SetHighlight(object colorArg)
        {
            // A null argument, or one whose ToString is null or empty, is sent as an empty string,
            // never as null.
            string color = "";
            if (!string.IsNullOrEmpty(colorArg?.ToString()))
            {
                color = colorArg?.ToString();
            }

            CallAsync(_editor.setHighlightColor, color);
        }

        public ICommand HighlightCommand
        {
            // The command passes its parameter straight to SetHighlight, the same path the
            // HighlightColor view model uses.
            get => _highlightCommand ?? (_highlightCommand = new DelegateCommand(arg =>
            {
                SetHighlight(arg);
            }));
        }

        public void SetLanguageCode(string language, int languageCode)
        {
            // Writes to the span editor directly, with no EditorView call and no change command,
            // unlike the setters above.
            _spanPropertiesEditor.setLanguageCode(language, languageCode);
        }

        public IntPropertyViewModel LanguageCodeLatin
        {
            // The null is cast to SetIntValueDelegate to pick that constructor overload; with no
            // setter, these language view models have no EditorView action of their own.
            get => _languageCodeLatin ?? (_languageCodeLatin = new IntPropertyViewModel("LanguageCodeLatin", this, (SetIntValueDelegate)null, _spanPropertiesEditor.languageCodeLatin, CanApplyProperty));
        }

        public IntPropertyViewModel LanguageCodeComplex
        {
            get => _languageCodeComplex ?? (_languageCodeComplex = new IntPropertyViewModel("LanguageCodeComplex", this, (SetIntValueDelegate)null, _spanPropertiesEditor.languageCodeComplex, CanApplyProperty));
        }

        public IntPropertyViewModel LanguageCodeEastAsia
        {
            get => _languageCodeEastAsia ?? (_languageCodeEastAsia = new IntPropertyViewModel("LanguageCodeEastAsia", this, (SetIntValueDelegate)null, _spanPropertiesEditor.languageCodeEastAsia, CanApplyProperty));
        }

        public void Update()
        {
            // The refresh must come first so that UpdateProperties publishes the span values just
            // read from the editor, not the previous ones.
            _editor.refreshSpanPropertiesEditor(_spanPropertiesEditor, _limitInspection);
            UpdateProperties();
        }

        public void SaveAsDefaults(WordDocumentViewModel documentViewModel)
        {
            documentViewModel.SaveDefaultProperties(_spanPropertiesEditor);
        }

        public async Task ApplySpanProperties()
        {
            // The whole span editor, with every edit made through this view model, is applied
            // inside one change command; awaiting this returns when callAsyncTask completes.
            await CallAsyncAction(() =>
            {
                _editor.applySpanProperties(_spanPropertiesEditor);
            });
        }

        public int GetStyleID()
        {
            if (_spanPropertiesEditor.styleId.hasValue())
            {
                return _spanPropertiesEditor.styleId.value();
            }
            // -1 is returned when the span editor holds no style ID.
            return -1;
        }

        public FontPropertiesViewModel Clone()
        {
            // The clone gets its own span editor copy but shares the editor and document view
            // model. limitInspection is not passed, so it takes the default true whatever this
            // instance was built with.
            var spanPropertiesEditor = _spanPropertiesEditor.clone();
            return new FontPropertiesViewModel(DocumentViewModel, _editor, spanPropertiesEditor);
        }

        public SpanPropertiesEditor SpanPropertiesEditor
        {
            get => _spanPropertiesEditor;
        }

        public WBESpanPreviewDrawer CreatePreviewDrawer(string text, Dp width, Dp height)
        {
            // Device-independent pixel sizes are converted to Twips by explicit casts before the
            // document builds the preview.
            return DocumentViewModel.MainWordDocument.getSpanPreviewDrawer(_spanPropertiesEditor, text, (Twips)width, (Twips)height);
        }

        protected UnderlineStyleItemViewModel GetSelectedUnderlineStyle()
        {
            // Returns null when there is no span editor, no underline field or no underline value.
            if(SpanPropertiesEditor?.underline?.hasValue() == true)
            {
                int type = SpanPropertiesEditor.underline.value();
                if(type == UnderlineProperty.NONE)
                {
                    return UnderlineStyles[NoUnderlineIndex];
                }
                else if(type == UnderlineProperty.WORDS)
                {
                    return UnderlineStyles[WordsOnlyUnderlineIndex];
                }

                // Other types index the list at type + 1. This lookup lands on the matching style
                // only while the entries after the two special ones keep the order of the
                // UnderlineProperty numbering.
                return UnderlineStyles[type + 1];
            }

            return null;
        }


        /// <summary>
        /// Positions of the two special entries at the start of UnderlineStyles.
        /// </summary>
        protected static int NoUnderlineIndex { get; } = 0; 
        protected static int WordsOnlyUnderlineIndex { get; } = 1;

        /// <summary>
        /// Static initializers run in text order, so these sizes must stay above UnderlineStyles;
        /// each style item receives their values at the moment the list is built.
        /// </summary>
        public static double UnderlinePreviewWidth = 112;
        public static double UnderlinePreviewHeight = 24;
        
        /// <summary>
        /// One list shared by every instance; GetSelectedUnderlineStyle and SelectedUnderlineStyle
        /// both return or take items from it.
        /// </summary>
        public static List<UnderlineStyleItemViewModel> UnderlineStyles { get; } = new List<UnderlineStyleItemViewModel>()
        {
            new NoUnderlineStyleViewModel(UnderlinePreviewWidth, UnderlinePreviewHeight),
            new WordsOnlyUnderlineStyleViewModel(UnderlinePreviewWidth, UnderlinePreviewHeight),

            new UnderlineStyleItemViewModel((int)UnderlineProperty.SINGLE, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOUBLE, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOTTED, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DASHED, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOT_DASH, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOT_DOT_DASH, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DASHED_LONG, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.WAVE, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.WAVE_DOUBLE, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.WAVE_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOT_DOT_DASH_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOT_DASH_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DASHED_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DASHED_LONG_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
            new UnderlineStyleItemViewModel((int)UnderlineProperty.DOTTED_THICK, UnderlinePreviewWidth, UnderlinePreviewHeight),
        };

        private void AttachFontHandlers()
        {
            // Reading Underline here creates it, so its changes are followed from construction on.
            Underline.PropertyChanged += UnderlineChanged;
        }

        private void UnderlineChanged(object obj, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // SelectedUnderlineStyle has no stored state and is recomputed from the underline
            // field, so any Underline change is announced as a change of it too.
            NotifyPropertyChanged(nameof(SelectedUnderlineStyle));
        }

        public UnderlineStyleItemViewModel SelectedUnderlineStyle
        {
            get => GetSelectedUnderlineStyle();
            set
            {
                // Only the item's UnderlineType is written into the Underline view model, which is
                // then refreshed. Any PropertyChanged it raises reaches UnderlineChanged.
                Underline.Value = value.UnderlineType;
                Underline.Update();
            }
        }
    }
}
