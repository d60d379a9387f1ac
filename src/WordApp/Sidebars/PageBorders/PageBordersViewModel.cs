/*
 * Backs a borders sidebar that edits either page borders or the borders of the current paragraph.
 * Two border editors are kept: a page editor built around the main text view's PageBorderEditor,
 * and a paragraph editor tied to the active editing view's paragraph properties. Update picks the
 * editor, reloads it from the document, copies its values into the backing fields and raises
 * change notifications. User edits from setters and commands write border values into the current
 * editor, then ApplyBorders pushes them to the document and reloads the editor. The nullable
 * manual-set fields record explicit user choices so that later Updates do not infer them again
 * from the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using MiraLor;
using MiraLor.Utils;
using QuareFen.Wpf.Controls;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using WordApp.Controls;
using WordApp.DocProperties;
using WordApp.Dialogs.FormatShape;

namespace WordApp.Sidebars.PageBorders
{
    public class PageBordersViewModel : BasePropertiesViewModel
    {
        /// <summary>
        /// The numeric values fix the order of ApplyBordersToItemsSource; Paragraph is the only
        /// value that selects the paragraph editor.
        /// </summary>
        public enum EApplyBordersTo
        {
            WholeDocument = 0,
            FirstPageOnly = 1,
            AllExceptFirstPage = 2,
            ThisSection = 3,
            Paragraph = 4
        }

        /// <summary>
        /// Paragraph has no entry, and WholeDocument and ThisSection both map to AllPages; the two
        /// differ only in the apply range chosen in ApplyBorders.
        /// </summary>
        private readonly Dictionary<EApplyBordersTo, DisplayType> ApplyBordersToDisplayType = new Dictionary<EApplyBordersTo, DisplayType>
        {
            [EApplyBordersTo.WholeDocument] = DisplayType.AllPages,
            [EApplyBordersTo.FirstPageOnly] = DisplayType.FirstPage,
            [EApplyBordersTo.AllExceptFirstPage] = DisplayType.NotFirstPage,
            [EApplyBordersTo.ThisSection] = DisplayType.AllPages
        };

        /// <summary>
        /// Reverse lookup used when inferring the target from the document; AllPages gives
        /// ThisSection, which SwitchToProperBorderEditor then turns into WholeDocument.
        /// </summary>
        private readonly Dictionary<DisplayType, EApplyBordersTo> DisplayTypeToApplyBordersTo = new Dictionary<DisplayType, EApplyBordersTo>
        {
            [DisplayType.FirstPage] = EApplyBordersTo.FirstPageOnly,
            [DisplayType.NotFirstPage] = EApplyBordersTo.AllExceptFirstPage,
            [DisplayType.AllPages] = EApplyBordersTo.ThisSection
        };

        /// <summary>
        /// Spacing used for a side that has no border yet, keyed by side and measuring origin;
        /// SetBorderProps wraps it in Points. From the page every side gets 24, from the text left
        /// and right get 4 and top and bottom get 1.
        /// </summary>
        public static Dictionary<(MiraLor.MarginSide side, OffsetFrom from), float> DefaultMargins { get; } = new Dictionary<(MarginSide, OffsetFrom), float>
        {
            [(MarginSide.Left, OffsetFrom.Page)] = 24,
            [(MarginSide.Right, OffsetFrom.Page)] = 24,
            [(MarginSide.Top, OffsetFrom.Page)] = 24,
            [(MarginSide.Bottom, OffsetFrom.Page)] = 24,
            [(MarginSide.Left, OffsetFrom.Text)] = 4,
            [(MarginSide.Right, OffsetFrom.Text)] = 4,
            [(MarginSide.Top, OffsetFrom.Text)] = 1,
            [(MarginSide.Bottom, OffsetFrom.Text)] = 1
        };

        PageBorderEditor _pageBorderEditor;
        /// <summary>
        /// Created on first use from the main text view; a null result is not stored, so a later
        /// access tries again.
        /// </summary>
        PageBorderEditor PageBorderEditor => _pageBorderEditor ?? (_pageBorderEditor = MainTextEditorView?.createPageBorderEditor(true));
        
        EditorView MainTextEditorView => DocumentViewModel?.MainTextViewModel?.Model?.getEditorView();
        EditorView ActiveEditorView => DocumentViewModel?.ActiveEditingViewModel?.Model?.getEditorView();
        /// <summary>
        /// Paragraph borders act on whatever view is being edited, while page borders always act on
        /// the main text view.
        /// </summary>
        private EditorView EditorViewForApply(IBorderEditor editor) => editor is BorderEditorParagraph ? ActiveEditorView : MainTextEditorView;

        BorderEditorPage _borderEditorPage;
        /// <summary>
        /// Wraps the same PageBorderEditor whose displayType, offsetFrom and zOrder this class sets
        /// directly.
        /// </summary>
        BorderEditorPage BorderEditorPage => _borderEditorPage ?? (_borderEditorPage = new BorderEditorPage { PageBorderEditor = PageBorderEditor });

        BorderEditorParagraph _borderEditorParagraph;
        /// <summary>
        /// The field is only assigned here, so it keeps the ParagraphPropertiesEditor that was
        /// current at first access.
        /// </summary>
        BorderEditorParagraph BorderEditorParagraph => _borderEditorParagraph ?? (_borderEditorParagraph = new BorderEditorParagraph { ParagraphPropertiesEditor = DocumentViewModel.ActiveEditingViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor });

        private IBorderEditor BorderEditor =>  ApplyBordersTo == EApplyBordersTo.Paragraph ? (IBorderEditor)BorderEditorParagraph : BorderEditorPage;

        /// <summary>
        /// These follow BorderEditor, so they refer to the other editor's properties once
        /// ApplyBordersTo switches between Paragraph and a page option.
        /// </summary>
        BorderOptionalProperty LeftBorderProp => BorderEditor.LeftBorderProp;
        BorderOptionalProperty RightBorderProp => BorderEditor.RightBorderProp;
        BorderOptionalProperty TopBorderProp => BorderEditor.TopBorderProp;
        BorderOptionalProperty BottomBorderProp => BorderEditor.BottomBorderProp;

        /// <summary>
        /// Non-null once the user picks a target; SwitchToProperBorderEditor then keeps the current
        /// editor instead of inferring one. UndoRedoExecuted clears it.
        /// </summary>
        EApplyBordersTo? _applyBordersToManualSet;
        EApplyBordersTo _applyBordersTo;

        public EApplyBordersTo ApplyBordersTo
        {
            get { return _applyBordersTo; }
            set
            {
                SetProperty(ref _applyBordersTo, value, () =>
                {
                    // Recorded before applying so the Update reached through Paragraph, and any
                    // later Update, keeps this choice.
                    _applyBordersToManualSet = value;
                    // Paragraph has no entry here, so choosing it leaves the
                    // page editor's display type as it was.
                    if (ApplyBordersToDisplayType.TryGetValue(value, out var displayType))
                    {
                        // Set before ApplyBorders so the page borders are written with the new
                        // display type.
                        PageBorderEditor.displayType.setValue(displayType);
                    }

                    // Page targets push the current page borders again with the new display type
                    // and range.
                    if (value != EApplyBordersTo.Paragraph)
                    {
                        ApplyBorders(BorderEditor);
                    }
                    else
                    {
                        // Paragraph is not applied; Update resets the paragraph editor and loads
                        // its borders into the sidebar.
                        Update();
                    }
                });
            }
        }

        /// <summary>
        /// Enum.GetValues returns an EApplyBordersTo[] sorted by value, so the cast succeeds and
        /// the list runs from WholeDocument to Paragraph.
        /// </summary>
        public IEnumerable<EApplyBordersTo> ApplyBordersToItemsSource { get; } = (IEnumerable<EApplyBordersTo>)Enum.GetValues(typeof(EApplyBordersTo));

        OffsetFrom? _measurePageBordersFromManualSet;
        /// <summary>
        /// Only a starting value; the Update in the constructor replaces it from the document.
        /// </summary>
        OffsetFrom _measurePageBordersFrom = OffsetFrom.Text;

        public OffsetFrom MeasurePageBordersFrom
        {
            get { return _measurePageBordersFrom; }
            set
            {
                SetProperty(ref _measurePageBordersFrom, value, () =>
                {
                    // Remembered so that UpdateViewModelPropertiesFromModel does not fall back to
                    // Page while no page borders exist.
                    _measurePageBordersFromManualSet = value;
                    PageBorderEditor.offsetFrom.setValue(value);
                    // Always the page editor, even if BorderEditor is the paragraph one, since the
                    // origin is a page border setting.
                    ApplyBorders(BorderEditorPage);
                });
            }
        }

        public IEnumerable<OffsetFrom> MeasurePageBordersFromItemsSource { get; } = (IEnumerable<OffsetFrom>)Enum.GetValues(typeof(OffsetFrom));

        /// <summary>
        /// Paragraph mode forces Text in UpdateViewModelPropertiesFromModel, so the choice is
        /// locked there.
        /// </summary>
        public bool MeasurePageBordersFromEnabled => IsPageBordersEditor;

        /// <summary>
        /// Every style listed here needs an entry in ToBorderStyle, because SetBorderProps looks it
        /// up with the indexer and a missing key throws.
        /// </summary>
        public IList<LineStyleItemViewModel> BorderStyles { get; } = new List<LineStyleItemViewModel>
        {
            new LineDashLineStyleItemViewModel(LineDashType.LD_SOLID),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH_DOT),
            new LineDashLineStyleItemViewModel(LineDashType.LD_SYS_DASH_DOT_DOT),
        };

        Dictionary<LineDashType, BorderStyle> ToBorderStyle { get; } = new Dictionary<LineDashType, BorderStyle>
        {
            [LineDashType.LD_SOLID] = BorderStyle.SINGLE,
            [LineDashType.LD_SYS_DASH] = BorderStyle.DASHED,
            [LineDashType.LD_SYS_DOT] = BorderStyle.DOTTED,
            [LineDashType.LD_SYS_DASH_DOT] = BorderStyle.DOTDASH,
            [LineDashType.LD_SYS_DASH_DOT_DOT] = BorderStyle.DOTDOTDASH
        };

        LineStyleItemViewModel _selectedBorderStyle;

        public LineStyleItemViewModel SelectedBorderStyle
        {
            // Falls back to the first style, solid.
            get { return _selectedBorderStyle ?? (_selectedBorderStyle = BorderStyles.First()); }
            set
            {
                // Update only rereads the document, so a new style is written into borders the
                // next time a side is set; until then GetState can report existing borders as
                // differing.
                SetProperty(ref _selectedBorderStyle, value, Update);
            }
        }

        /// <summary>
        /// In points; SetBorderProps stores it times 8 cut to an int, so .25 gives 2 and .3 gives 2
        /// as well, from 2.4.
        /// </summary>
        double _borderWidth = .25;

        public double BorderWidth
        {
            get { return _borderWidth; }
            set
            {
                SetProperty(ref _borderWidth, value, Update);
            }
        }

        ColorItem _borderColor;

        public ColorItem BorderColor
        {
            // Defaults to the automatic color until one is chosen.
            get { return _borderColor ?? (_borderColor = WordColorItem.AutomaticColor); }
            set
            {
                SetProperty(ref _borderColor, value, Update);
            }
        }

        /// <summary>
        /// Holds AddedBorder or RemovedBorder as last read from the model; GetState can override it
        /// for display.
        /// </summary>
        PageBorderToggleButton.EPageBorderToggleButtonState _topBorderState;
        public PageBorderToggleButton.EPageBorderToggleButtonState TopBorderState
        {
            get { return GetState(TopBorderProp, TopMargin, _topBorderState); }
        }

        PageBorderToggleButton.EPageBorderToggleButtonState _bottomBorderState;
        public PageBorderToggleButton.EPageBorderToggleButtonState BottomBorderState
        {
            get { return GetState(BottomBorderProp, BottomMargin, _bottomBorderState); }
        }

        PageBorderToggleButton.EPageBorderToggleButtonState _leftBorderState;
        public PageBorderToggleButton.EPageBorderToggleButtonState LeftBorderState
        {
            get { return GetState(LeftBorderProp, LeftMargin, _leftBorderState); }
        }

        PageBorderToggleButton.EPageBorderToggleButtonState _rightBorderState;
        public PageBorderToggleButton.EPageBorderToggleButtonState RightBorderState
        {
            get { return GetState(RightBorderProp, RightMargin, _rightBorderState); }
        }

        public PageBorderToggleButton.EPageBorderToggleButtonState AllBordersState
        {
            get
            {
                // The four states are combined with a bitwise AND; a zero result, meaning they
                // share no bit, is reported as DifferentBorderThanApplied.
                var flags = LeftBorderState & RightBorderState & TopBorderState & BottomBorderState;
                return flags != 0 ? flags : PageBorderToggleButton.EPageBorderToggleButtonState.DifferentBorderThanApplied;
            }
        }

        /// <summary>
        /// A side with no border, or whose border equals one built from the current style, width,
        /// color and this side's spacing, shows its saved state. Any other border shows
        /// DifferentBorderThanApplied, for example an existing border that equals tells apart from
        /// the current settings.
        /// </summary>
        private PageBorderToggleButton.EPageBorderToggleButtonState GetState(BorderOptionalProperty borderProp, float borderMargin, PageBorderToggleButton.EPageBorderToggleButtonState savedState)
        {
            if (!HasBorder(borderProp))
            {
                return savedState;
            }

            var border = new Border();
            SetBorderProps(border, borderMargin);

            if (borderProp.value().equals(border))
            {
                return savedState;
            }

            return PageBorderToggleButton.EPageBorderToggleButtonState.DifferentBorderThanApplied;
        }

        /// <summary>
        /// Starts from the text-origin default and is replaced from the document in Update.
        /// </summary>
        float _topMargin = DefaultMargins[(MarginSide.Top, OffsetFrom.Text)];

        public float TopMargin
        {
            get { return _topMargin; }
            set
            {
                // The current state picks the action: Added or Different rebuilds this side with
                // the new spacing and applies it. Removed unsets the side and still applies.
                SetProperty(ref _topMargin, value, () => SetBorderProps(TopBorderProp, TopBorderState, TopMargin));
            }
        }

        float _leftMargin = DefaultMargins[(MarginSide.Left, OffsetFrom.Text)];

        public float LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                SetProperty(ref _leftMargin, value, () => SetBorderProps(LeftBorderProp, LeftBorderState, LeftMargin));
            }
        }

        float _bottomMargin = DefaultMargins[(MarginSide.Bottom, OffsetFrom.Text)];

        public float BottomMargin
        {
            get { return _bottomMargin; }
            set
            {
                SetProperty(ref _bottomMargin, value, () => SetBorderProps(BottomBorderProp, BottomBorderState, BottomMargin));
            }
        }

        float _rightMargin = DefaultMargins[(MarginSide.Right, OffsetFrom.Text)];

        public float RightMargin
        {
            get { return _rightMargin; }
            set
            {
                SetProperty(ref _rightMargin, value, () => SetBorderProps(RightBorderProp, RightBorderState, RightMargin));
            }
        }

        TogglePropertyViewModel _alignParagraphBorders;

        public TogglePropertyViewModel AlignParagraphBorders
        {
            // Bound to the page editor's setting; toggling applies through the page editor
            // whatever the current target is.
            get { return GetOrCreateToggleProperty(ref _alignParagraphBorders, PageBorderEditor.alignParagraphAndTableBorders); }
        }

        /// <summary>
        /// Paragraph alignment is only offered while page borders are measured from the text.
        /// </summary>
        public bool AlignParagraphBordersEnabled => MeasurePageBordersFrom == OffsetFrom.Text;

        bool _alwaysDisplayInFront = true;

        public bool AlwaysDisplayInFront
        {
            get { return _alwaysDisplayInFront; }
            set
            {
                SetProperty(ref _alwaysDisplayInFront, value, () =>
                {
                    // True means borders drawn in front; false sends them behind.
                    PageBorderEditor.zOrder.setValue(value ? ZOrder.Front : ZOrder.Behind);
                    ApplyBorders(BorderEditorPage);
                });
            }
        }

        public bool AlwaysDisplayInFrontEnabled => IsPageBordersEditor;

        TogglePropertyViewModel _surroundHeader;

        public TogglePropertyViewModel SurroundHeader
        {
            get { return GetOrCreateToggleProperty(ref _surroundHeader, PageBorderEditor.surroundHeader); }
        }

        /// <summary>
        /// Surrounding the header needs page borders measured from the text.
        /// </summary>
        public bool SurroundHeaderEnabled => IsPageBordersEditor && MeasurePageBordersFrom == OffsetFrom.Text;

        TogglePropertyViewModel _surroundFooter;

        public TogglePropertyViewModel SurroundFooter
        {
            get { return GetOrCreateToggleProperty(ref _surroundFooter, PageBorderEditor.surroundFooter); }
        }

        public bool SurroundFooterEnabled => IsPageBordersEditor && MeasurePageBordersFrom == OffsetFrom.Text;

        public PageBordersViewModel(WordDocumentViewModel wordDocumentViewModel) : base(wordDocumentViewModel)
        {
            // Runs once here so the sidebar shows the document's state before any user input.
            Update();
        }

        public bool IsEnabled => DocumentViewModel.EditFunctionsEnabled;
        public bool IsParagraphEditor => BorderEditor is BorderEditorParagraph;
        public bool IsPageBordersEditor => BorderEditor is BorderEditorPage;

        /// <summary>
        /// SwitchToProperBorderEditor must run first, because every later step reads BorderEditor
        /// and the refreshed editor values.
        /// </summary>
        public void Update()
        {
            SwitchToProperBorderEditor();
            UpdateProperties();
            UpdateViewModelPropertiesFromModel();
            NotifyAllBorders();
            NotifyDocumentProperties();
            NotifyEnabled();
        }

        public void UndoRedoExecuted()
        {
            // Only the target choice is cleared, so the next Update infers it from the document
            // again; the measuring origin choice stays.
            _applyBordersToManualSet = null;
        }

        public void NotifyEnabled()
        {
            NotifyPropertyChanged(nameof(IsEnabled));
            NotifyPropertyChanged(nameof(AlignParagraphBordersEnabled));
            NotifyPropertyChanged(nameof(AlwaysDisplayInFrontEnabled));
            NotifyPropertyChanged(nameof(MeasurePageBordersFromEnabled));
            NotifyPropertyChanged(nameof(SurroundFooterEnabled));
            NotifyPropertyChanged(nameof(SurroundHeaderEnabled));
        }

        private void UpdateViewModelPropertiesFromModel()
        {
            float getMargin(BorderOptionalProperty prop, float defaultValue)
            {
                if (!HasBorder(prop))
                {
                    return defaultValue;
                }

                return prop.value().getSpace().Value;
            }

            // Saved states come straight from the model; style differences are only detected later
            // by GetState.
            _leftBorderState = HasBorder(BorderEditor.LeftBorderProp) ? PageBorderToggleButton.EPageBorderToggleButtonState.AddedBorder : PageBorderToggleButton.EPageBorderToggleButtonState.RemovedBorder;
            _rightBorderState = HasBorder(BorderEditor.RightBorderProp) ? PageBorderToggleButton.EPageBorderToggleButtonState.AddedBorder : PageBorderToggleButton.EPageBorderToggleButtonState.RemovedBorder;
            _topBorderState = HasBorder(BorderEditor.TopBorderProp) ? PageBorderToggleButton.EPageBorderToggleButtonState.AddedBorder : PageBorderToggleButton.EPageBorderToggleButtonState.RemovedBorder;
            _bottomBorderState = HasBorder(BorderEditor.BottomBorderProp) ? PageBorderToggleButton.EPageBorderToggleButtonState.AddedBorder : PageBorderToggleButton.EPageBorderToggleButtonState.RemovedBorder;
            // Paragraph borders are always measured from the text.
            if (BorderEditor is BorderEditorParagraph)
            {
                _measurePageBordersFrom = OffsetFrom.Text;
            }
            else if (!HasPageBorders && _measurePageBordersFromManualSet == null)
            {
                _measurePageBordersFrom = OffsetFrom.Page;
            }
            else
            {
                // Otherwise the editor's stored origin is used, with Page passed as the fallback.
                _measurePageBordersFrom = PageBorderEditor.offsetFrom.value(OffsetFrom.Page);
            }
            // Must follow the origin step, since the default key uses MeasurePageBordersFrom; with
            // no left border measured from the page this gives 24.
            _leftMargin = getMargin(BorderEditor.LeftBorderProp, DefaultMargins[(MarginSide.Left, MeasurePageBordersFrom)]);
            _rightMargin = getMargin(BorderEditor.RightBorderProp, DefaultMargins[(MarginSide.Right, MeasurePageBordersFrom)]);
            _topMargin = getMargin(BorderEditor.TopBorderProp, DefaultMargins[(MarginSide.Top, MeasurePageBordersFrom)]);
            _bottomMargin = getMargin(BorderEditor.BottomBorderProp, DefaultMargins[(MarginSide.Bottom, MeasurePageBordersFrom)]);
            // An unset z-order counts as in front.
            _alwaysDisplayInFront = PageBorderEditor.zOrder.value(ZOrder.Front) == ZOrder.Front;
        }

        private void SwitchToProperBorderEditor()
        {
            // After an explicit choice only the current editor is reloaded, against the view that
            // ApplyBordersTo uses for it.
            if (_applyBordersToManualSet != null)
            {
                BorderEditor.ResetAndRefresh(EditorViewForApply(BorderEditor));
                return;
            }

            // Page borders win: paragraph borders are only checked, and Paragraph only chosen,
            // when the page has none.
            BorderEditorPage.ResetAndRefresh(MainTextEditorView);
            if (!HasPageBorders)
            {
                BorderEditorParagraph.ResetAndRefresh(ActiveEditorView);
                if (HasParagraphBorders)
                {
                    _applyBordersTo = EApplyBordersTo.Paragraph;
                    return;
                }
            }

            // The backing field is written directly, so nothing is applied and no manual choice is
            // recorded. If the display type is unset or not in the map, the previous target stays.
            if (PageBorderEditor.displayType.hasValue() && DisplayTypeToApplyBordersTo.TryGetValue(PageBorderEditor.displayType.value(), out var displayTypeToApplyBordersTo))
            {
                if (displayTypeToApplyBordersTo == EApplyBordersTo.ThisSection)
                {
                    _applyBordersTo = EApplyBordersTo.WholeDocument;
                }
                else
                {
                    _applyBordersTo = displayTypeToApplyBordersTo;
                }
            }
        }

        /// <summary>
        /// Reads editor values, so it is only current after ResetAndRefresh on the paragraph
        /// editor.
        /// </summary>
        private bool HasParagraphBorders =>
            HasBorder(BorderEditorParagraph.LeftBorderProp)
            || HasBorder(BorderEditorParagraph.RightBorderProp)
            || HasBorder(BorderEditorParagraph.TopBorderProp)
            || HasBorder(BorderEditorParagraph.BottomBorderProp);

        private bool HasPageBorders =>
            HasBorder(BorderEditorPage.LeftBorderProp)
            || HasBorder(BorderEditorPage.RightBorderProp)
            || HasBorder(BorderEditorPage.TopBorderProp)
            || HasBorder(BorderEditorPage.BottomBorderProp);

        /// <summary>
        /// A value styled NIL or NONE counts as no border, the same as an unset value.
        /// </summary>
        private bool HasBorder(BorderOptionalProperty prop)
        {
            return prop.hasValue() && !prop.value().getStyle().In(BorderStyle.NIL, BorderStyle.NONE);
        }

        void NotifyAllBorders()
        {
            NotifyPropertyChanged(nameof(LeftBorderState));
            NotifyPropertyChanged(nameof(RightBorderState));
            NotifyPropertyChanged(nameof(TopBorderState));
            NotifyPropertyChanged(nameof(BottomBorderState));
            NotifyPropertyChanged(nameof(AllBordersState));

            NotifyPropertyChanged(nameof(LeftMargin));
            NotifyPropertyChanged(nameof(RightMargin));
            NotifyPropertyChanged(nameof(TopMargin));
            NotifyPropertyChanged(nameof(BottomMargin));
        }

        void NotifyDocumentProperties()
        {
            NotifyPropertyChanged(nameof(MeasurePageBordersFrom));
            NotifyPropertyChanged(nameof(AlwaysDisplayInFront));
            NotifyPropertyChanged(nameof(ApplyBordersTo));
        }

        /// <summary>
        /// Only WholeDocument applies to the whole document; every other target, Paragraph
        /// included, applies to the selection. The reset afterwards reloads the editor so its
        /// values match what was written.
        /// </summary>
        void ApplyBorders(IBorderEditor editor)
        {
            var editorView = EditorViewForApply(editor);
            editor?.Apply(editorView, ApplyBordersTo == EApplyBordersTo.WholeDocument ? ApplyRange.Document : ApplyRange.Selection);
            editor?.ResetAndRefresh(editorView);
        }

        /// <summary>
        /// Added and Different both restyle the side, starting from a clone of any existing border
        /// so its other settings are kept. Removed unsets it, and any other state changes nothing
        /// before the apply.
        /// </summary>
        private void SetBorderProps(BorderOptionalProperty prop, PageBorderToggleButton.EPageBorderToggleButtonState action, float spacing, bool applyBorders = true)
        {
            switch (action)
            {
                case PageBorderToggleButton.EPageBorderToggleButtonState.AddedBorder:
                case PageBorderToggleButton.EPageBorderToggleButtonState.DifferentBorderThanApplied:
                    var borderCopy = prop.hasValue()
                        ? prop.value().clone()
                        : new Border();

                    SetBorderProps(borderCopy, spacing);
                    prop.setValue(borderCopy);
                    break;
                case PageBorderToggleButton.EPageBorderToggleButtonState.RemovedBorder:
                    prop.unsetValue();
                    break;
            }

            // Callers pass false to change several sides and apply them together later.
            if (applyBorders)
            {
                // Writes the sidebar's origin into the page editor first, so the applied borders
                // use it.
                AddDocumentPropertiesToEditor();
                ApplyBorders(BorderEditor);
            }
        }

        private void AddDocumentPropertiesToEditor()
        {
            if (!PageBorderEditor.offsetFrom.hasValue() || PageBorderEditor.offsetFrom.value() != MeasurePageBordersFrom)
            {
                PageBorderEditor.offsetFrom.setValue(MeasurePageBordersFrom);
            }
        }

        void SetBorderProps(Border border, float spacing)
        {
            // Colors that are not WordColorItem are wrapped so that a theme color can be read from
            // them.
            border.setColor((BorderColor as WordColorItem ?? new WordColorItem(BorderColor)).ThemeColor);
            // Stored as an int eight times the width in points, so 1.5 becomes 12.
            border.setSize((int)(8 * BorderWidth));
            border.setSpace(new Points(spacing));
            border.setStyle(ToBorderStyle[SelectedBorderStyle.LineDashType]);
        }

        /// <summary>
        /// The parameter is the clicked state, applied the same way to all four sides.
        /// </summary>
        private void OnAllBordersClicked(object param)
        {
            var state = (PageBorderToggleButton.EPageBorderToggleButtonState)param;

            SetBorderProps(LeftBorderProp, state, LeftMargin, false);
            SetBorderProps(RightBorderProp, state, RightMargin, false);
            SetBorderProps(TopBorderProp, state, TopMargin, false);
            // Only apply all borders for one call to the native code
            SetBorderProps(BottomBorderProp, state, BottomMargin, true);
        }

        /// <summary>
        /// CallerMemberName passes the calling property's name, such as SurroundHeader, and the
        /// view model is built once per holder.
        /// </summary>
        TogglePropertyViewModel GetOrCreateToggleProperty(ref TogglePropertyViewModel holder, BoolOptionalProperty prop, [CallerMemberName] string propName = null)
        {
            return holder ?? (holder = new TogglePropertyViewModel(propName, this, () => ApplyBorders(BorderEditorPage), prop, CanApplyProperty));
        }

        ICommand _topBorderSelectedCommand;
        /// <summary>
        /// Commands are cached on first access; each casts its parameter to the button state and
        /// sets one side with that side's current spacing.
        /// </summary>
        public ICommand TopBorderSelectedCommand => _topBorderSelectedCommand ?? (_topBorderSelectedCommand = new DelegateCommand(
                state => SetBorderProps(TopBorderProp, (PageBorderToggleButton.EPageBorderToggleButtonState)state, TopMargin), CanApplyProperty));

        ICommand _bottomBorderSelectedCommand;
        public ICommand BottomBorderSelectedCommand => _bottomBorderSelectedCommand ?? (_bottomBorderSelectedCommand = new DelegateCommand(
                state => SetBorderProps(BottomBorderProp, (PageBorderToggleButton.EPageBorderToggleButtonState)state, BottomMargin), CanApplyProperty));

        ICommand _leftBorderSelectedCommand;
        public ICommand LeftBorderSelectedCommand => _leftBorderSelectedCommand ?? (_leftBorderSelectedCommand = new DelegateCommand(
                state => SetBorderProps(LeftBorderProp, (PageBorderToggleButton.EPageBorderToggleButtonState)state, LeftMargin), CanApplyProperty));

        ICommand _rightBorderSelectedCommand;
        public ICommand RightBorderSelectedCommand => _rightBorderSelectedCommand ?? (_rightBorderSelectedCommand = new DelegateCommand(
                state => SetBorderProps(RightBorderProp, (PageBorderToggleButton.EPageBorderToggleButtonState)state, RightMargin), CanApplyProperty));

        ICommand _allBordersSelectedCommand;
        /// <summary>
        /// All four sides share the CanApplyProperty check and apply through a single call at the
        /// bottom side.
        /// </summary>
        public ICommand AllBordersSelectedCommand => _allBordersSelectedCommand ?? (_allBordersSelectedCommand = new DelegateCommand(OnAllBordersClicked, CanApplyProperty));
    }
}
