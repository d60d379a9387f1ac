/*
 * Abstract presenter view model that sits between a document view and the engine model (_model)
 * and keeps WPF-bindable state in step with it. It covers zoom, scroll and viewport, caret and
 * selection rectangles, the selected graphic, sub-document (textbox, header, footer, note)
 * editing, table border resizing, mouse and touch input, and paste availability. Most changes run
 * one way: input or a setter calls into _model or its editor view, then refresh methods such as
 * UpdateCursorFromModel, UpdateFloatingModels and updateScroll read the engine state back and
 * raise PropertyChanged. Coordinates are stored in pixels and exposed in IP units through the
 * shared pixelsAndIPs converter, whose ScaleTwipsToPixels is refreshed on every zoom change.
 * Several refreshes are posted through _dispatcher so they run after the current input, and
 * willCloseDocument is expected to run before closeDocument, which drops and disposes the model.
 */
using CommonServiceLocator;
using quarefen.MeasureTypes;
using MiraLor;
using MiraLor.Controls;
using OfficeSuite.Localization;
using OfficeSuite.Wpf.Controls.Rulers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.CopyPaste;
using WordApp.Settings;
using WordApp.SubDocumentViews;
using WordApp.Utils;
using WordApp.ViewModels.Mouse;
using WordApp.Views;
using WordApp.WebView;

namespace WordApp
{
    /// <summary>
    /// Subclasses supply the abstract geometry hooks (GetCursorRectInWholeView,
    /// GetGraphicRectInWholeView, the table border position and limits, ScrollForUIElements), which
    /// this class calls whenever it places carets, graphics, touch handles or table border handles.
    /// </summary>
    public abstract class WordBasePresenterViewModel : ViewModelBase, IShapeEditorPosition
    {
        /// <summary>
        /// Property name raised for ZoomScale after SetZoom or updateScroll changes _zoom.
        /// </summary>
        protected const string ZoomScaleProperty = "ZoomScale";
        /// <summary>
        /// Twip value passed as the height argument of getTextBoundsForTextInShape in
        /// UpdateSelectedGraphicTextBounds; 240 twips equal 12 points.
        /// </summary>
        private const float noTextHeightForTextEditorInShapeTw = 240f;
        /// <summary>
        /// Executed on ActiveView by BringIntoView; it only runs when the view reports CanExecute,
        /// otherwise BringIntoView returns false.
        /// </summary>
        public static RoutedCommand BringIntoViewCommand = new RoutedCommand(nameof(BringIntoViewCommand), typeof(WordBasePresenterViewModel));

        /// <summary>
        /// The order is relied on: TransformArrow rotates these values with arithmetic modulo 4,
        /// and GetActionByKey indexes its action arrays in the same Up, Right, Down, Left order.
        /// </summary>
        public enum ArrowKey { KeyUp, KeyRight, KeyDown, KeyLeft }

        /// <summary>
        /// Parameterless movement or selection step chosen by GetActionByKey and invoked by
        /// InvokeArrow.
        /// </summary>
        private delegate void KeyAction();

        public delegate void SelectionChangedEventHandler();

        /// <summary>
        /// Raised only through PostSelectionChanged; nothing else in this class invokes it.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Per-gesture mouse state shared by the down, move and up handlers; ResetStatus clears the
        /// click fields and ResetDragStatus the drag-and-drop fields.
        /// </summary>
        public MouseClickStatus MouseStatus { get; set; } = new MouseClickStatus();

        /// <summary>
        /// Holds the active table range and nesting level that UpdateActiveTableRange writes and
        /// TableFirstLevelSelected reads.
        /// </summary>
        public TableSelectionInfoViewModel TableSelectionVM { get; } = new TableSelectionInfoViewModel();

        /// <summary>
        /// Attached to the selected graphic while a linked text box chain is edited;
        /// StopEditingSelectedGraphicText detaches it by passing nulls.
        /// </summary>
        public readonly WordLinkedTextBoxesHolderModel LinkedTextBoxesHolder = new WordLinkedTextBoxesHolderModel();

        /// <summary>
        /// Built in the constructor with this presenter; UpdateTableOfContents replaces its list
        /// through the write-only TableOfContentsList.
        /// </summary>
        public readonly WordApp.ViewModels.TableOfContentsViewHolderModel TableOfContentsHolder;

        /// <summary>
        /// Current zoom factor, 1 meaning 100 percent; SetZoom clamps it to minZoom..maxZoom and
        /// updateScroll overwrites it with the engine's zoom.
        /// </summary>
        protected float _zoom = 1f;
        protected WordApp.DocProperties.FontPropertiesViewModel _fontProperties;
        protected WordApp.DocProperties.ParagraphPropertiesViewModel _paragraphProperties;
        protected WordApp.DocProperties.SectionPropertiesViewModel _sectionPropertiesViewModel;
        protected WordApp.DocProperties.AlignmentViewModel _alignmentViewModel;
        /// <summary>
        /// Last selection, in visible positions, pushed to or read from CursorViewModel;
        /// CursorViewMode_PropertyChanged compares against it so the engine is moved only when the
        /// view's selection really differs.
        /// </summary>
        private MiraLor.Input.TextSelection _currentSelection = MiraLor.Input.TextSelection.Empty;
        private readonly CursorViewModel _cursorViewModel = new CursorViewModel();
        private readonly TouchSelectionViewModel _touchSelectionViewModel = new TouchSelectionViewModel();
        /// <summary>
        /// Can be replaced through AutoCorrectViewModel; RefreshAutoCorrectViewModel and
        /// UpdateAppliedCorrections skip their work on it while it is null.
        /// </summary>
        private AutoCorrectViewModel _autoCorrectViewModel = new AutoCorrectViewModel();

        private string _currentCursorLanguageName = "";

        private string _watermarkText = string.Empty;
        private string _tooltipText = string.Empty;
        private bool _showTooltip = true;
        private Cursor _cursor = Cursors.Arrow;

        /// <summary>
        /// Computed once at construction: true when any installed keyboard language is one the
        /// engine reports as vertically typed.
        /// </summary>
        public bool UserHasVerticallyTypedLanguageInstalled { get; } = LanguageCodes.
            GetCurrentKeyboardLanguages().
            Any(inputLanguage =>
                quarefen.wordbe.WordBEDotNet.isLanguageVerticallyTyped(inputLanguage.Culture.Name));

        /// <summary>
        /// Shared converter between pixels, twips and IP; its ScaleTwipsToPixels follows the zoom,
        /// and this same object is passed to the graphic, freehand and insert-shape view models in
        /// the constructor.
        /// </summary>
        protected PixelsTwipsAndIPs pixelsAndIPs;

        /// <summary>
        /// Gate checked first by UpdateViewport; setting CanUpdateViewPort runs UpdateViewport
        /// through SetProperty, so re-enabling it pushes the viewport at once.
        /// </summary>
        private bool _canUpdateViewPort = true;

        /// <summary>
        /// Set by updateScroll when the clamped scroll differs from the engine's viewport; while
        /// set, UpdateFloatingModels does nothing until the deferred UpdateViewport clears it.
        /// </summary>
        protected bool _updateViewportPending;

        /// <summary>
        /// Reused list filled by GenerateViewZooms; callers receive this same instance, so each
        /// call overwrites the previous result.
        /// </summary>
        private readonly System.Collections.Generic.List<float> _zoomsGenerator = new System.Collections.Generic.List<float>();

        /// <summary>
        /// Scroll origin and viewport size in pixels; the public properties convert them to IP on
        /// read and back to pixels on write.
        /// </summary>
        private double _scrollXPx;
        private double _scrollYPx;
        private double _viewportWidthPx;
        private double _viewportHeightPx;

        /// <summary>
        /// Size of the whole laid-out document in pixels, read from _model.wholeWidth and
        /// wholeHeight by RefreshFromModel and updateScroll.
        /// </summary>
        private double _wholeWidthPx;
        private double _wholeHeightPx;

        /// <summary>
        /// Non-null only while the selection is a collapsed caret; UpdateCursorFromModel sets it to
        /// null for range selections and the Model setter clears it.
        /// </summary>
        private quarefen.wordbe.Cursor _theCursor;

        /// <summary>
        /// Print preview margin in twips, converted by PagePrintMarginIP only while
        /// InPrintPreviewMode is on; otherwise the zero margin below is returned.
        /// </summary>
        private Thickness _pagePrintMarginTw = new Thickness(50.0, 50.0, 50.0, 50.0);
        private Thickness _pagePrintZeroMargin = new Thickness(0.0, 0.0, 0.0, 0.0);

        // Composing
        private MiraLor.Input.TextSelection _composingRange;

        // Graphics

        private readonly GraphicViewModel _selectedGraphic;

        // Table borders
        private readonly WordTableResizeViewModel _selectedTableBorder;

        // Freehand drawing
        private readonly FreeHandDrawViewModel _freeHandDrawing;

        // Subdocument being edited
        private readonly SubDocumentEditViewModel _subDocumentEditInfo;

        // used for adding a new shape
        private InsertShapeViewModel _insertShapeViewModel;

        // Tooltip
        private Rect _tooltipRect;

        // The container for this subdocument
        private ISubDocumentContainer _subDocumentContainer;


        // Page Content

        private bool _selectedGraphicCanHaveText;
        /// <summary>
        /// Engine presentation for this view; null before a model is assigned and after
        /// closeDocument, and many members dereference it without a check, so they need a model.
        /// </summary>
        private quarefen.wordbe.WBEDocPresentation _model;
        /// <summary>
        /// Owning document view model; its PropertyChanged subscription is added in the constructor
        /// and removed in willCloseDocument.
        /// </summary>
        private readonly WordDocumentViewModel _documentViewModel;

        // the active view - depends on the current mode
        private FrameworkElement _activeView;
        private bool _printPreviewMode;

        // the logic used to show the "insert symbol" dialog
        private MiraLor.InsertSymbolManager _insertSymbol;

        /// <summary>
        /// Set to null by willCloseDocument after its own willCloseDocument has run.
        /// </summary>
        private WordDocumentEditorCommands _documentEditorCommands;
        private WordRepeatCommandsDelegate _wordRepeatCommandsDelegate;

        /// <summary>
        /// Each command is created on first read of its property and reused afterwards.
        /// </summary>
        private DelegateCommand _moveTableBorderCommand;
        private DelegateCommand _moveTabStopCommand;
        private DelegateCommand _showTableGridLinesCommand;
        private DelegateCommand _changeTextCapitalizationCommand;

        private bool _isPageNumberAtCursor;

        private WordTrackChangesViewModel _wordTrackChanges;
        private DelegateCommand _highlightCommand;
        private DelegateCommand _highlightDropDownCommand;

        /// <summary>
        /// Cell content edges in twips for ruler display, computed by UpdateCurrentTableCell and
        /// raised only when they change.
        /// </summary>
        private int _currentTableCellLeftMargin;
        private int _currentTableCellRightMargin;
        private int _currentTableCellTopMargin;
        private int _currentTableCellBottomMargin;
        /// <summary>
        /// Engine border vectors from the last UpdateCurrentTableCell; TableBorderResize indexes
        /// them with the ruler's BorderIndex, so the ruler lists and these vectors have to come
        /// from the same update.
        /// </summary>
        private quarefen.wordbe.TableBorderInfoVector _currentTableRowBorderInfo;
        private List<RulerBorderInfo> _currentTableRowMovingBorders;
        private quarefen.wordbe.TableBorderInfoVector _currentTableColumnBorderInfo;
        private List<RulerBorderInfo> _currentTableColumnMovingBorders;

        /// <summary>
        /// Scroll offset subtracted from whole-view rects when placing overlays such as the caret
        /// and the table border handle; subclasses decide whether it matches Scroll.
        /// </summary>
        public abstract Point ScrollForUIElements { get; }

        public abstract bool CanStartFreeHandDrawOnPosition(Point position);

        public abstract void EndFreeHandDrawing(FreeHandDrawViewModel model);

        public abstract void InsertCaption(quarefen.wordbe.CaptionEditor captionEditor);

        public abstract void GotoBookmark(quarefen.wordbe.Bookmark bookmark);

        /// <summary>
        /// Maps an engine cursor to its caret rectangle in whole-view IP coordinates; used for the
        /// caret, touch handles, the context menu position and MakeSelectionVisible.
        /// </summary>
        public abstract Rect GetCursorRectInWholeView(quarefen.wordbe.Cursor cursor);

        /// <summary>
        /// Format painter copying is refused while ink mode is on.
        /// </summary>
        public bool CanCopyFormatPainter
        {
            get { return !IsInInkMode; }
        }

        /// <summary>
        /// Besides an available clipboard format, paste is refused while the selected graphic's
        /// shape editor is applying changes; a missing document view model also gives false.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                return (DocumentViewModel?.HasAvailablePasteTypes() ?? false)
                    && !(this.SelectedGraphic?.ShapeEditorViewModel?.IsPerformingChanges == true);
            }
        }

        /// <summary>
        /// Each paste-variant flag asks the document view model whether one engine paste type is
        /// available and reads false when there is no document view model; NotifyPasteTypes
        /// re-raises all of them.
        /// </summary>
        public bool CanPasteUsingThemeFormatting
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteFormatType.UseThemeFormatting) ?? false; }
        }

        public bool CanPasteKeepingSourceFormatting
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteFormatType.KeepSourceFormatting) ?? false; }
        }

        public bool CanPasteUsingMergedFormatting
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteFormatType.MergeFormatting) ?? false; }
        }

        public bool CanPastePicture
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteFormatType.Picture) ?? false; }
        }

        public bool CanPasteTextOnly
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteFormatType.KeepTextOnly) ?? false; }
        }

        public bool CanPasteUsingNewList
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteListType.NewList) ?? false; }
        }

        public bool CanPasteUsingContinueList
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteListType.ContinueList) ?? false; }
        }

        public bool CanPasteUsingMergeList
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteListType.MergeList) ?? false; }
        }

        public bool CanPasteUsingDontMergeList
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteListType.DontMergeList) ?? false; }
        }

        public bool CanPasteUsingTableOverwrite
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteTableType.Overwrite) ?? false; }
        }

        public bool CanPasteUsingTableNested
        {
            get { return DocumentViewModel?.PasteTypeAvailable(quarefen.wordbe.PasteTableType.Nested) ?? false; }
        }

        /// <summary>
        /// The base presenter never allows ink insertion; subclasses override this.
        /// </summary>
        public virtual bool CanInsertInk()
        {
            return false;
        }

        private bool _isInInkMode;

        /// <summary>
        /// Toggling ink mode also shows or hides the shape editor of the selected graphic.
        /// </summary>
        public bool IsInInkMode
        {
            get { return _isInInkMode; }
            set
            {
                // The callback is handed to SetProperty; entering ink mode cancels any pending
                // mouse selection command, and leaving it discards unfinished ink and gives focus
                // back to the text caret.
                SetProperty(ref _isInInkMode, value,
                    () =>
                    {
                        if (value)
                        {
                            this.DocumentViewModel.MouseSelectionCommand = null;
                        }
                        else
                        {
                            this.ShapeInkEditor?.ClearInk();
                            this.CursorViewModel?.RequestFocus(true);
                        }
                        // SelectedGraphic is the readonly graphic view model built in the
                        // constructor, so it is not null here.
                        SelectedGraphic.IsShapeEditorVisible = value;
                    });
            }
        }

        private bool _isInkSidebarVisible;

        /// <summary>
        /// Showing the ink sidebar turns ink mode on and switches the ink editor into editing;
        /// hiding it reverses both through the same callback.
        /// </summary>
        public bool IsInkSidebarVisible
        {
            get { return _isInkSidebarVisible; }

            set
            {
                SetProperty(ref _isInkSidebarVisible, value,
                    () =>
                    {
                        IsInInkMode = value;

                        if (ShapeInkEditor != null)
                    ShapeInkEditor.IsEditingInk = value;
                    });
            }
        }

        public TextEditing.InkViewModel ShapeInkEditor { get; protected set; }

        /// <summary>
        /// The ink sidebar is disabled while any textbox, header, footer or note is being edited;
        /// the edit start and stop methods raise IsInkSidebarEnabled so the binding re-reads it.
        /// </summary>
        public bool IsInkSidebarEnabled
        {
            get { return !this.IsEditingSubDocument; }
        }

        /// <summary>
        /// True when the clipboard offers any MIME type the document view model can paste; each
        /// CanPasteSpecial variant narrows this to one type through PasteWithMimeTypeAvailable.
        /// </summary>
        public bool CanPasteSpecial
        {
            get
            {
                if (this.DocumentViewModel == null)
                {
                    return false;
                }

                return this.DocumentViewModel.HasAvailableClipboardMimeTypes();
            }
        }

        /// <summary>
        /// Returns false when there is no document view model.
        /// </summary>
        public bool PasteWithMimeTypeAvailable(string mimeType)
        {
            return DocumentViewModel?.PasteClipboardMimeTypeAvailable(mimeType) ?? false;
        }

        public bool CanPasteSpecialDOCX
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.DocxClipboardType); }
        }

        public bool CanPasteSpecialRTF
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.RtfClipboardType); }
        }

        public bool CanPasteSpecialTEXT
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.PlainTextClipboardType); }
        }

        public bool CanPasteSpecialPNG
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.PngClipboardType); }
        }

        public bool CanPasteSpecialBMP
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.BmpClipboardType); }
        }

        public bool CanPasteSpecialEMF
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.EmfClipboardType); }
        }

        public bool CanPasteSpecialJPG
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.JpegClipboardType); }
        }

        public bool CanPasteSpecialGIF
        {
            get { return PasteWithMimeTypeAvailable(quarefen.wordbe.ISystemClipboard.GifClipboardType); }
        }

        /// <summary>
        /// Does nothing for range selections, since TheCursor is only set for a collapsed caret.
        /// </summary>
        public void RemovePageNumberAtCursor()
        {
            if (this.TheCursor != null)
            {
                this.Model.getEditorView().removePageNumberAtCursor(this.TheCursor);
            }
        }

        /// <summary>
        /// Call after the clipboard content changes: raises every paste-related property so bound
        /// menu items query their availability again.
        /// </summary>
        public void NotifyPasteTypes()
        {
            NotifyPropertyChanged("CanPaste");
            NotifyPropertyChanged("CanPasteUsingThemeFormatting");
            NotifyPropertyChanged("CanPasteKeepingSourceFormatting");
            NotifyPropertyChanged("CanPasteUsingMergedFormatting");
            NotifyPropertyChanged("CanPastePicture");
            NotifyPropertyChanged("CanPasteTextOnly");
            NotifyPropertyChanged("CanPasteUsingNewList");
            NotifyPropertyChanged("CanPasteUsingContinueList");
            NotifyPropertyChanged("CanPasteUsingMergeList");
            NotifyPropertyChanged("CanPasteUsingDontMergeList");
            NotifyPropertyChanged("CanPasteUsingTableOverwrite");
            NotifyPropertyChanged("CanPasteUsingTableNested");
            NotifyPropertyChanged("PasteOptionDescription");
            NotifyPropertyChanged("CanPasteSpecial");
            NotifyPropertyChanged("CanPasteSpecialDOCX");
            NotifyPropertyChanged("CanPasteSpecialRTF");
            NotifyPropertyChanged("CanPasteSpecialTEXT");
            NotifyPropertyChanged("CanPasteSpecialPNG");
            NotifyPropertyChanged("CanPasteSpecialBMP");
            NotifyPropertyChanged("CanPasteSpecialEMF");
            NotifyPropertyChanged("CanPasteSpecialJPG");
            NotifyPropertyChanged("CanPasteSpecialGIF");
        }

        /// <summary>
        /// Reads the engine's default paste format for the current clipboard contents and returns
        /// its localized label; any format other than keep-source or merge, including unknown
        /// values, falls back to the theme formatting label.
        /// </summary>
        public string PasteOptionDescription
        {
            get
            {
                // The clipboard wrapper lives only for this lookup and is disposed before the
                // label is returned.
                using (var clipboard = new WindowsClipboard())
                {
                    var type = _model.getDefaultPasteFormatType(clipboard);
                    var text = "";
                    switch (type)
                    {
                        case quarefen.wordbe.PasteFormatType.UseThemeFormatting:
                            text = "PasteUsingThemeFormatting";
                            break;
                        case quarefen.wordbe.PasteFormatType.KeepSourceFormatting:
                            text = "PasteKeepingSourceFormatting";
                            break;
                        case quarefen.wordbe.PasteFormatType.MergeFormatting:
                            text = "PasteMergingFormatting";
                            break;
                        default:
                            text = "PasteUsingThemeFormatting";
                            break;
                    }

                    return LocalizersRegistry.Localize(text);
                }
            }
        }

        /// <summary>
        /// Stores the table range and nesting level for the current selection; an invalid engine
        /// range is stored as a default TDTextRange, so readers never hold an invalid one. The
        /// inline and floating notifications are raised even without an editor view.
        /// </summary>
        public void UpdateActiveTableRange()
        {
            var editorView = this.Model?.getEditorView();
            if (editorView != null)
            {
                quarefen.wordbe.TableRangeAndLevel range = editorView.getTableTextRangeAndLevelForCurrentSelection();
                quarefen.wordbe.TDTextRange newRange = range.first.isInvalid() ?
                    new quarefen.wordbe.TDTextRange() :
                    new quarefen.wordbe.TDTextRange(range.first.getStartPosition(), range.first.getEndPosition());
                this.TableSelectionVM.ActiveTableRangeAndLevel = (newRange, range.second);
            }

            NotifyPropertyChanged("IsSelectedTableInline");
            NotifyPropertyChanged("IsSelectedTableFloating");
        }

        /// <summary>
        /// Drops cached table selection infos; SetZoom and BeforeUndoRedo call it before the layout
        /// changes.
        /// </summary>
        public void ClearTableInfos()
        {
            this.TableSelectionVM?.TableSelectionInfos?.Clear();
        }

        /// <summary>
        /// The element BringIntoView sends BringIntoViewCommand to; assigning the same instance
        /// raises nothing.
        /// </summary>
        public FrameworkElement ActiveView
        {
            get { return this._activeView; }

            set
            {
                if (this._activeView != value)
                {
                    this._activeView = value;
                    NotifyPropertyChanged("ActiveView");
                }
            }
        }

        /// <summary>
        /// Set by OnMouseMove and RefreshMouseCursor; raises only on change.
        /// </summary>
        public Cursor MouseCursor
        {
            get { return _cursor; }
            set
            {
                if (_cursor != value)
                {
                    _cursor = value;
                    NotifyPropertyChanged("MouseCursor");
                }
            }
        }

        public ViewCommands CommandsPolicy { get; private set; }

        /// <summary>
        /// Unlike the neighbouring setters, this one raises even when the value is unchanged.
        /// </summary>
        public string WatermarkText
        {
            get { return _watermarkText; }
            set
            {
                _watermarkText = value;
                NotifyPropertyChanged("WatermarkText");
            }
        }

        public string TooltipText
        {
            get { return _tooltipText; }
            set
            {
                if (!Equals(_tooltipText, value))
                {
                    _tooltipText = value;
                    NotifyPropertyChanged("TooltipText");
                }
            }
        }

        public bool ShowTooltip
        {
            get { return _showTooltip; }
            set
            {
                if (_showTooltip != value)
                {
                    _showTooltip = value;
                    NotifyPropertyChanged("ShowTooltip");
                }
            }
        }

        /// <summary>
        /// The setter passes the rect through OffsetToolTipRect first, so a subclass can shift it
        /// before it is stored and announced.
        /// </summary>
        public Rect TooltipRect
        {
            get { return _tooltipRect; }
            set
            {
                OffsetToolTipRect(ref value);
                _tooltipRect = value;
                NotifyPropertyChanged("TooltipRect");
            }
        }

        protected virtual void OffsetToolTipRect(ref Rect tooltipRect)
        {
        }

        /// <summary>
        /// Filled by UpdateCurrentLanguage from the culture display name; raises only on change.
        /// </summary>
        public string CurrentCursorLanguageName
        {
            get { return _currentCursorLanguageName; }
            set
            {
                if (_currentCursorLanguageName != value)
                {
                    _currentCursorLanguageName = value;
                    NotifyPropertyChanged("CurrentCursorLanguageName");
                }
            }
        }

        /// <summary>
        /// Hit tolerance for table borders in IP; tableBorderHitTolerancePx and
        /// tableBorderHitToleranceTwips convert it for pixel checks and engine hit tests.
        /// </summary>
        public static readonly int tableBorderHitToleranceIP = 5;

        /// <summary>
        /// Order matters here: the dispatcher is resolved first because handlers registered below
        /// use it, pixelsAndIPs has to exist before the graphic, freehand and insert-shape view
        /// models receive it, and RefreshAutoCorrectViewModel needs _documentViewModel already set.
        /// </summary>
        public WordBasePresenterViewModel(WordDocumentViewModel documentVM, ViewCommands commandsPolicy)
        {
            _dispatcher = (IDispatcher)ServiceLocator.Current.GetService(typeof(IDispatcher));

            _documentViewModel = documentVM;
            // Unsubscribed in willCloseDocument.
            _documentViewModel.PropertyChanged += DocumentViewModel_PropertyChanged;

            this.CommandsPolicy = commandsPolicy;

            // here the initial sets:
            this.pixelsAndIPs = new PixelsTwipsAndIPs();

            // View-side selection edits reach the engine through CursorViewMode_PropertyChanged;
            // the handler is removed in willCloseDocument.
            this._cursorViewModel.PropertyChanged += new PropertyChangedEventHandler(CursorViewMode_PropertyChanged);

            this._cursorViewModel.TouchSelectionViewModel = _touchSelectionViewModel;

            // The graphic view model gets this presenter twice, as owner and as
            // IShapeEditorPosition, plus UpdateInlineDrag as its inline drag callback.
            this._selectedGraphic = new GraphicViewModel(this, UpdateInlineDrag, this, pixelsAndIPs);
            // UpdateTable is the resize-finished callback; it ends the engine resize with the drag
            // delta along the moving axis.
            this._selectedTableBorder = new WordTableResizeViewModel(UpdateTable);
            this._freeHandDrawing = new FreeHandDrawViewModel(this, pixelsAndIPs);
            this._subDocumentEditInfo = new SubDocumentEditViewModel();
            // Header and footer edit boxes get their own resize view model, kept hidden until
            // StartEditingOfSubDocument shows it.
            this._subDocumentEditInfo.ResizeVM = new TableResizeViewModel(new Action<TableResizeViewModel>(HeaderFooterResized));
            this._subDocumentEditInfo.ResizeVM.Visible = false;

            // Shape insertion requests come back through insertShape(InsertShapeArgs).
            this._insertShapeViewModel = new InsertShapeViewModel(arg => insertShape(arg), pixelsAndIPs, documentVM.MainWordDocument);
            this._insertShapeViewModel.Visible = false;

            // WordRepeatCommandsDelegate wraps the editor commands, so the commands object is
            // built first.
            this._documentEditorCommands = new WordDocumentEditorCommands(documentVM.MainWordDocument, this, documentVM.BookmarksViewModel);
            this._wordRepeatCommandsDelegate = new WordRepeatCommandsDelegate(this._documentEditorCommands);

            this.TableOfContentsHolder = new WordApp.ViewModels.TableOfContentsViewHolderModel(this);

            applicationSettingsRepository = CommonServiceLocator.ServiceLocator.Current.GetInstance<OfficeSuite.Settings.IApplicationSettingsRepository>();
            // Notifications are posted to the synchronization context current at construction; the
            // subscription is disposed in closeDocument.
            applicationSettingsChangedSubscription = applicationSettingsRepository.SubscribeForNotifications<IApplicationSettings>(ApplicationSettings_PropertiesChanged, System.Threading.SynchronizationContext.Current);
            // Loads auto-correct rules and the spell-check setting right away instead of waiting
            // for the first settings change.
            RefreshAutoCorrectViewModel();
            MeasureUnitsManager.MeasureUnitChanged += MeasureUnitsManager_MeasureUnitChanged;
        }

        #region Zoom

        protected const string ZoomPercentProperty = "ZoomPercent";

        /// <summary>
        /// NaN and unchanged values are ignored; otherwise the value goes through SetZoom, which
        /// applies it at once and starts the 50 ms completion timer.
        /// </summary>
        public float ZoomScale
        {
            get
            {
                return this._zoom;
            }
            set
            {
                if (!float.IsNaN(value) && this._zoom != value)
                {
                    this._zoom = value;
                    this.SetZoom((float)this._zoom, null);
                }
            }
        }

        /// <summary>
        /// Percent view of _zoom: 1.25 reads as 125, and writing 150 stores 1.5 before calling
        /// SetZoom.
        /// </summary>
        public double ZoomPercent
        {
            get
            {
                return _zoom * 100 ;
            }

            set
            {
                if (!double.IsNaN(value) && this._zoom != value)
                {
                    this._zoom = (float)value / 100f;
                    this.SetZoom((float)this._zoom, null);
                }
            }
        }

        /// <summary>
        /// Reading only reports the zoom, with a default center. Writing drives a zoom step through
        /// its Started and Completed states, which bracket the engine's zoom-without-redraw mode.
        /// </summary>
        public ZoomAndCenter ZoomWithCenter
        {
            get
            {
                return new ZoomAndCenter() { Zoom = _zoom, Center = new System.Windows.Point() };
            }
            set
            {
                // Ignored until a model is assigned.
                if (Model == null)
                {
                    return;
                }

                // States other than Started and Completed skip both hooks and only zoom.
                switch (value.State)
                {
                    case ZoomAndCenter.EState.Started:
                        ZoomWithCenterStarted(value);
                        break;
                    case ZoomAndCenter.EState.Completed:
                        {
                            ZoomWithCenterCompleted(value);
                        }
                        break;
                }

                // The zoom is applied for every state, so intermediate steps between Started and
                // Completed also rescale the view.
                SetZoom((float)value.Zoom, value.Center, value.StartCenter);

                // Refreshes vertical-text state only; the table of contents overlay is hidden by
                // the Started hook and rebuilt by the Completed hook instead.
                UpdateSelection(false);
            }
        }

        /// <summary>
        /// One-shot timer that turns a burst of SetZoom calls into a single Completed step.
        /// </summary>
        private Timer _setZoomTimer;

        /// <summary>
        /// While zooming, touch handles are hidden, the engine may rescale without redrawing, and
        /// the table of contents overlay is cleared.
        /// </summary>
        protected virtual void ZoomWithCenterStarted(ZoomAndCenter value)
        {
            TouchSelectionViewModel.SelectingByTouch = false;
            Model.enableZoomWithoutRedraw(true);
            UpdateTableOfContents(false);
        }

        /// <summary>
        /// Restores normal redraw, recomputes the touch handle rects and shows the table of
        /// contents again; touch selection returns only when the zoom was not driven by scrolling.
        /// </summary>
        protected virtual void ZoomWithCenterCompleted(ZoomAndCenter value)
        {
            Model.enableZoomWithoutRedraw(false);
            UpdateCursorRectsFromModel();
            UpdateTableOfContents(true);

            if (!value.ZoomingWithScroll)
            {
                TouchSelectionViewModel.SelectingByTouch = true;
            }
        }

        /// <summary>
        /// Entry point for discrete zoom changes: the zoom is applied at once as a Started step and
        /// the Completed step is debounced. Each call stops and restarts the 50 ms timer, so four
        /// quick calls produce four Started steps but one Completed step 50 ms after the last.
        /// </summary>
        protected virtual void SetZoom(float scale, System.Windows.Point? zoomCenter)
        {
            this.ZoomWithCenter = new ZoomAndCenter() { State = ZoomAndCenter.EState.Started, ZoomingWithScroll = true, Zoom = scale, Center = zoomCenter };
            
            if (this._setZoomTimer == null)
             {
                         _setZoomTimer = new Timer(50 /* ms */)
                            {AutoReset = false};
                     // System.Timers.Timer raises Elapsed on a pool thread, so the Completed step
                     // is marshalled to the UI dispatcher at Input priority.
                     _setZoomTimer.Elapsed += (sender, e) =>
                         {
                             this._dispatcher.BeginInvoke(() =>
                                 {
                             // The Completed step reuses the zoom read back through
                             // ZoomWithCenter, which is the last applied value.
                             this.ZoomWithCenter = new ZoomAndCenter() {State = ZoomAndCenter.EState.Completed, ZoomingWithScroll = true, Zoom = this.ZoomWithCenter.Zoom, Center = this.ZoomWithCenter.Center};
                                 }, DispatcherPriority.Input);
                         };
                }
                // Stop followed by Start restarts the countdown.
                this._setZoomTimer.Stop();
                this._setZoomTimer.Start();
            }

        /// <summary>
        /// Applies a zoom to the engine. Out-of-range values are clamped first, so 2.5 becomes 2.0
        /// and 0.05 becomes 0.1.
        /// </summary>
        protected virtual void SetZoom(float scale, System.Windows.Point? zoomCenter, System.Windows.Point? startCenter)
        {
            if (scale > maxZoom)
            {
                scale = maxZoom;
            }
            else if(scale < minZoom)
            {
                scale = minZoom;
            }

            // Cached table selection infos are dropped before the scale changes.
            this.ClearTableInfos();

            // With both centers the IP points are converted to pixels and passed with the scale;
            // with only zoomCenter its coordinates are passed as they are; with neither only the
            // scale is passed.
            if (zoomCenter != null &&  startCenter != null )
            {
                var zc = pixelsAndIPs.ipToPixels((float)zoomCenter.Value.X);
                var yc = pixelsAndIPs.ipToPixels((float)zoomCenter.Value.Y);
                var startX = pixelsAndIPs.ipToPixels((float)startCenter.Value.X);
                var startY = pixelsAndIPs.ipToPixels((float)startCenter.Value.Y);
                _model.setZoom(scale, new quarefen.wordbe.WBEPoint(zc, yc), new quarefen.wordbe.WBEPoint(startX, startY));
            }
            else if (zoomCenter != null)
            {
                _model.setZoom(scale, new quarefen.wordbe.WBEPoint((float)(zoomCenter.Value.X), (float)(zoomCenter.Value.Y)));
            }
            else
            {
                _model.setZoom(scale);
            }

            // The twips-to-pixels scale is read back from the engine so every later conversion
            // uses the new zoom, and floating overlays are repositioned before the notifications
            // go out.
            this._zoom = scale;
            pixelsAndIPs.ScaleTwipsToPixels = _model.getScaleTwipsToPixels();
            UpdateFloatingModels();

            NotifyPropertyChanged(ZoomScaleProperty);
            NotifyPropertyChanged(ZoomPercentProperty);
            NotifyPropertyChanged("ZoomWithCenter");
        }

        /// <summary>
        /// Zoom range 0.1 to 2.0; the table of contents overlay is shown only at 0.4 or more.
        /// </summary>
        private const float minZoom = 0.1f;
        private const float maxZoom = 2.0f;
        private const float minZoomForTableOfContents = 0.4f;
        /// <summary>
        /// In points; GetScrollMargin multiplies by 20 to get twips.
        /// </summary>
        private const double visibleScrollMarginPoints = 20;
        private const float zoomEpsilon = 0.015f;  // Roughly matching zoom increament every 10%

        /// <summary>
        /// Tolerant comparisons used by zoomIn and zoomOut: values within 0.015 of each other count
        /// as equal, so 0.99 and 1.0 are the same step and float drift in the generated steps is
        /// absorbed.
        /// </summary>
        protected bool ZoomBefore(float l, float r) => l < r - zoomEpsilon;
        protected bool ZoomAfter(float l, float r) => l > r + zoomEpsilon;
        protected bool ZoomEqual(float l, float r) => r - zoomEpsilon < l && l < r + zoomEpsilon;

        /// <summary>
        /// Fills the shared list with steps from 0.1 to 2.0 in 0.1 increments, twenty values; the
        /// bound adds zoomEpsilon so the accumulated float near 2.0 is still included. Subclasses
        /// may return other steps, and GenerateZooms sorts whatever comes back.
        /// </summary>
        protected virtual List<float> GenerateViewZooms()
        {
            this._zoomsGenerator.Clear();
            for (float v = minZoom; v < maxZoom + zoomEpsilon; v += 0.1f)
            {
                this._zoomsGenerator.Add(v);
            }

            return this._zoomsGenerator;
        }

        private List<float> GenerateZooms()
        {
            var zooms = GenerateViewZooms();

            zooms.Sort();

            return zooms;
        }

        /// <summary>
        /// Steps to the next generated zoom above the current one. Scanning down from the top, the
        /// loop stops at the first step not clearly above the current zoom, then moves up one: at
        /// 1.0 it stops on 1.0 and picks 1.1, at 1.05 it stops on 1.0 and also picks 1.1. At the
        /// top step the index stays put.
        /// </summary>
        public void zoomIn(Point? zoomCenter)
        {
            float zoom = this.ZoomScale;

            List<float> zooms = this.GenerateZooms();

            int zoomIndex;
            for (zoomIndex = zooms.Count - 1; zoomIndex > 0; zoomIndex--)
            {
                if (ZoomBefore(zoom, zooms[zoomIndex]))
                    continue;
                break;
            }

            if (zoomIndex < zooms.Count - 1)
                zoomIndex++;

            SetZoom(zooms[zoomIndex], zoomCenter);
        }

        public bool canZoomIn()
        {
            return this.ZoomScale < maxZoom;
        }

        /// <summary>
        /// Mirror of zoomIn: scanning up, the loop stops at the first step not clearly below the
        /// current zoom, then moves down one, so 1.0 gives 0.9 and 0.95 also gives 0.9. At the
        /// lowest step the index stays at 0.
        /// </summary>
        public void zoomOut(Point? zoomCenter)
        {
            float zoom = this.ZoomScale;

            List<float> zooms = this.GenerateZooms();

            int zoomIndex;
            for (zoomIndex = 0; zoomIndex < zooms.Count - 1; zoomIndex++)
            {
                if (ZoomAfter(zoom, zooms[zoomIndex]))
                    continue;
                break;
            }

            if (zoomIndex > 0)
                zoomIndex--;

            SetZoom(zooms[zoomIndex], zoomCenter);
        }

        public bool canZoomOut()
        {
            return ZoomScale > minZoom;
        }

        /// <summary>
        /// Exposes the pixel scroll and size as an IP rect; writing converts back, pushes the rect
        /// to the engine through UpdateViewport and raises Viewport, without the clamping the
        /// Scroll setter does.
        /// </summary>
        public System.Windows.Rect Viewport
        {
            get
            {
                return new System.Windows.Rect(pixelsAndIPs.pixelsToIP(_scrollXPx), pixelsAndIPs.pixelsToIP(_scrollYPx), pixelsAndIPs.pixelsToIP(_viewportWidthPx), pixelsAndIPs.pixelsToIP(_viewportHeightPx));
            }
            set
            {
                this._scrollXPx = pixelsAndIPs.ipToPixels(value.X);
                this._scrollYPx = pixelsAndIPs.ipToPixels(value.Y);
                this._viewportWidthPx = pixelsAndIPs.ipToPixels(value.Width);
                this._viewportHeightPx = pixelsAndIPs.ipToPixels(value.Height);
                UpdateViewport();
                NotifyPropertyChanged(ViewportProperty);
            }
        }

        /// <summary>
        /// Subclasses return false to make the Scroll setter a no-op.
        /// </summary>
        public virtual bool IsScrollable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Writing converts to pixels, clamps to the scrollable range, pushes the viewport and
        /// shifts the caret overlay using the stored rect rather than querying the engine again.
        /// </summary>
        public System.Windows.Point Scroll
        {
            get
            {
                return new System.Windows.Point(pixelsAndIPs.pixelsToIP(_scrollXPx), pixelsAndIPs.pixelsToIP(_scrollYPx));
            }
            set
            {
                if (!IsScrollable)
                {
                    return;
                }

                System.Windows.Point scroll = pixelsAndIPs.ipToPixels(value);

                scroll = CalculateValidScroll(scroll);

                this._scrollXPx = scroll.X;
                this._scrollYPx = scroll.Y;
                this.UpdateViewport();
                this.UpdateCursorBoundsFromModel(true);
                this.NotifyPropertyChanged(WordBasePresenterViewModel.ScrollProperty);
            }
        }

        /// <summary>
        /// Zero, negative, NaN and infinite sizes are rejected; a valid size updates the engine
        /// viewport and rebuilds the table of contents overlay.
        /// </summary>
        public System.Windows.Size ViewportSize
        {
            get { return new System.Windows.Size(pixelsAndIPs.pixelsToIP(_viewportWidthPx), pixelsAndIPs.pixelsToIP(_viewportHeightPx)); }
            set
            {
                if (value.Width > 0
                    && value.Width < double.MaxValue
                    && value.Height > 0
                    && value.Height < double.MaxValue)
                {
                    this._viewportWidthPx = pixelsAndIPs.ipToPixels(value.Width);
                    this._viewportHeightPx = pixelsAndIPs.ipToPixels(value.Height);

                    UpdateViewport();
                    UpdateTableOfContents(true);
                }
            }
        }

        /// <summary>
        /// Raised after a table is inserted so table-dependent menu and ribbon state is read again.
        /// </summary>
        internal void NotifyTableInserted()
        {
            NotifyPropertyChanged("TableSelected");
            NotifyPropertyChanged("TableFirstLevelSelected");
            NotifyPropertyChanged("HasTableSelected");
            NotifyPropertyChanged("CanChangeTextDirection");
            NotifyPropertyChanged("CanMakeSelectedTableInline");
        }

        public double ViewportWidthPx
        {
            get { return _viewportWidthPx; }
        }

        public double ViewportHeightPx
        {
            get { return this._viewportHeightPx; }
        }

        /// <summary>
        /// Accepts zero, unlike ViewportSize, and leaves the table of contents alone.
        /// </summary>
        public double ViewportWidth
        {
            get { return this.pixelsAndIPs.pixelsToIP(_viewportWidthPx); }
            set
            {
                if (value >= 0.0 && value < double.MaxValue)
                {
                    this._viewportWidthPx = pixelsAndIPs.ipToPixels(value);
                    UpdateViewport();
                }
            }
        }

        public double ViewportHeight
        {
            get { return this.pixelsAndIPs.pixelsToIP(_viewportHeightPx); }
            set
            {
                if (value >= 0.0 && value < double.MaxValue)
                {
                    this._viewportHeightPx = pixelsAndIPs.ipToPixels(value);
                    UpdateViewport();
                }
            }
        }

        public double WholeWidth
        {
            get { return pixelsAndIPs.pixelsToIP(WholeWidthPx); }
        }

        public double WholeHeight
        {
            get { return pixelsAndIPs.pixelsToIP(WholeHeightPx); }
        }

        /// <summary>
        /// Rounds the pixel size to whole pixels before converting, so the IP size matches an
        /// integral pixel extent.
        /// </summary>
        public double RoundedWholeWidthToPx
        {
            get
            {
                return pixelsAndIPs.pixelsToIP(Math.Round(WholeWidthPx));
            }
        }

        public double RoundedWholeHeightToPx
        {
            get
            {
                return pixelsAndIPs.pixelsToIP((Math.Round(WholeHeightPx)));
            }
        }

        /// <summary>
        /// Raises the pixel, IP and rounded names together because all three derive from this
        /// field.
        /// </summary>
        private double WholeHeightPx
        {
            get { return this._wholeHeightPx; }
            set
            {
                if (this._wholeHeightPx != value)
                {
                    this._wholeHeightPx = value;
                    this.NotifyPropertyChanged("WholeHeightPx");
                    this.NotifyPropertyChanged("WholeHeight");
                    this.NotifyPropertyChanged("RoundedWholeHeightToPx");
                }
            }
        }

        private double WholeWidthPx
        {
            get { return this._wholeWidthPx; }
            set
            {
                if (this._wholeWidthPx != value)
                {
                    this._wholeWidthPx = value;
                    this.NotifyPropertyChanged("WholeWidthPx");
                    this.NotifyPropertyChanged("WholeWidth");
                    this.NotifyPropertyChanged("RoundedWholeWidthToPx");
                }
            }
        }

        #endregion

        #region GraphicEditor
        public WordDocumentViewModel DocumentViewModel { get { return this._documentViewModel; } }

        public WordDocumentEditorCommands DocumentEditorCommands { get { return _documentEditorCommands; } }

        public WordRepeatCommandsDelegate WordRepeatUIDelegate { get { return _wordRepeatCommandsDelegate; } }
        #endregion

        #region Cursor
        public CursorViewModel CursorViewModel { get { return this._cursorViewModel; } }

        public TouchSelectionViewModel TouchSelectionViewModel { get { return this._touchSelectionViewModel; } }

        #endregion Cursor

        #region Graphic

        public GraphicViewModel SelectedGraphic
        {
            get { return _selectedGraphic; }
        }

        /// <summary>
        /// Mirrors the selected graphic's CanEditText; UpdateSelectedGraphic sets it and raises
        /// only on change.
        /// </summary>
        public bool SelectedGraphicCanHaveText
        {
            get { return _selectedGraphicCanHaveText; }
            set
            {
                if (this._selectedGraphicCanHaveText != value)
                {
                    _selectedGraphicCanHaveText = value;
                    NotifyPropertyChanged("SelectedGraphicCanHaveText");
                }
            }
        }

        #endregion Graphic

        #region TableBorder
        public TableResizeViewModel SelectedTableBorder
        {
            get { return _selectedTableBorder; }
        }
        #endregion TableBorder

        #region FreeHandDraw

        public FreeHandDrawViewModel FreeHandDrawing
        {
            get { return _freeHandDrawing; }
        }
        #endregion FreeHandDraw

        #region SubDocumentEdit

        /// <summary>
        /// Set by the hosting container when this presenter shows a sub-document;
        /// UpdateCurrentTableCell uses it to shift table margins into page coordinates.
        /// </summary>
        public ISubDocumentContainer SubDocumentContainer
        {
            get { return _subDocumentContainer; }
            set
            {
                _subDocumentContainer = value;
            }
        }

        public SubDocumentEditViewModel SubDocumentEditInfo
        {
            get { return _subDocumentEditInfo; }
        }
        #endregion SubDocumentEdit

        #region InsertShape

        public InsertShapeViewModel InsertShapeVM
        {
            get { return _insertShapeViewModel; }
        }

        #endregion InsertShape

        #region Composition

        /// <summary>
        /// Setting the IME composition range lets subclasses redraw the composition decoration
        /// through UpdateCompositionDecoration.
        /// </summary>
        public MiraLor.Input.TextSelection ComposingRange
        {
            get { return _composingRange; }
            set
            {
                _composingRange = value;
                UpdateCompositionDecoration();
            }
        }

        #endregion Composition

        protected virtual void UpdateCompositionDecoration()
        {
        }

        /// <summary>
        /// Holds the caret while the selection is collapsed and null otherwise; the debug string is
        /// raised on every write, even without a change.
        /// </summary>
        public quarefen.wordbe.Cursor TheCursor
        {
            get { return _theCursor; }
            private set
            {
                if (_theCursor != value)
                {
                    _theCursor = value;
                    NotifyPropertyChanged(TheCursorProperty);
                }

                NotifyPropertyChanged("TheCursorDebugString");
            }
        }

        /// <summary>
        /// Engine state dump, JSON in the automation mode tested here and debug text otherwise;
        /// null without a model or editor view.
        /// </summary>
        public string TheCursorDebugString
        {
            get
            {
                if (Model == null || Model.getEditorView() == null)
                {
                    return null;
                }

                return Model.getEditorView().generateStateInfo(AppConfiguration.AutomationMode == AutomationMode.IW ? quarefen.wordbe.DumpOutput.json : quarefen.wordbe.DumpOutput.debugText);
            }
        }
        private bool _isVerticalText;

        public bool IsVerticalText
        {
            get { return _isVerticalText; }

            set
            {
                if (value != _isVerticalText)
                {
                    _isVerticalText = value;
                    NotifyPropertyChanged("IsVerticalText");
                }
            }
        }

        /// <summary>
        /// GraphicViewModel callback after an inline drag: moves an inline graphic to its new text
        /// position; floating graphics are not touched here.
        /// </summary>
        protected void UpdateInlineDrag(GraphicViewModel model)
        {
            if (model.IsInline)
            {
                _model.changeSelectedInlineGraphicTextPositionOnly(model.InlineTextPosition, model.IsHeaderFooter);
            }
        }

        /// <summary>
        /// A horizontal border moves vertically, so its resize uses the vertical drag change, and a
        /// vertical border uses the horizontal one.
        /// </summary>
        protected void UpdateTable(TableResizeViewModel model)
        {
            EndTableResize(model.Horizontal ? model.VerticalChange : model.HorizontalChange);
        }

        /// <summary>
        /// Hook to veto graphic editing for a hit cursor; the base allows every graphic.
        /// </summary>
        protected virtual bool CanEditGraphic(quarefen.wordbe.Cursor grCursor)
        {
            return true;
        }

        protected void StartEditGraphic(quarefen.wordbe.Cursor grCursor)
        {
            this.StartEditGraphic(grCursor, default(Point), MouseButton.Left);
        }

        /// <summary>
        /// Tells the engine to edit the graphic, refreshes SelectedGraphic with focus and
        /// notification, and for a left click also tries to enter the graphic's text at the click
        /// point.
        /// </summary>
        protected void StartEditGraphic(quarefen.wordbe.Cursor grCursor, Point viewPointInIp, MouseButton changedButton)
        {
            this._model.getEditorView().startEditGraphicAtCursor(grCursor);
            UpdateSelectedGraphic(grCursor, true, true);

            if (changedButton == MouseButton.Left)
            {
                StartEditTextOfGraphicAtCursor(grCursor, viewPointInIp);
            }
        }

        /// <summary>
        /// Acts only when a graphic with text is selected and the hit lies inside its text bounds.
        /// The engine's hit point is shifted right by the text box left margin, converted from
        /// twips to pixels, before the single text view places its caret; a linked text box chain
        /// receives the IP point instead.
        /// </summary>
        internal void StartEditTextOfGraphicAtCursor(quarefen.wordbe.Cursor grCursor, Point viewPointInIp)
        {
            if (SelectedGraphic.HasSelectedGraphic && SelectedGraphic.HasText && grCursor.isHitInGraphicTextBounds())
            {
                StartEditTextOfShape(true);

                var xy = _model.getHitPointInTextBoundsFromCursor(grCursor);

                var margins = _model.getEditorView().getTextBoxMargins(grCursor.getHitGraphicId());
                double pointsLeft = pixelsAndIPs.twipsToPx(margins.left.Value);
                var textBoundsTopLeft = new Point(xy.x() + pointsLeft, xy.y());

                SelectedGraphic?.WebTextViewModel?.SetCursorToPointInPx(textBoundsTopLeft);
                SelectedGraphic?.LinkedTextBoxesHolder?.LinkedTextBoxes?.SetCursorToPoint(viewPointInIp);
            }
        }

        /// <summary>
        /// Converts an IP point to pixels and moves the caret there.
        /// </summary>
        public void SetCursorToPoint(Point ptInIp)
        {
            var click = this.pixelsAndIPs.ipToPixels(ptInIp);
            SetCursorToPointInPx(click);
        }

        public void SetCursorToPointInPx(Point ptInPx)
        {
            // Hit testing uses zero tolerance, so the caret goes to the exact point.
            var c = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(ptInPx), new quarefen.wordbe.CursorHitParams(new Twips(0)));
            _model.setSelection(c, false);
        }

        /// <summary>
        /// Maps a pixel point relative to the visible view into the text area of the sub-document
        /// being edited: add the scroll, then subtract the sub-document's top-left and its text
        /// padding. Vertical sub-documents rotate the axes, (x, y) becoming (y, width - x); with
        /// width 200, (30, 50) becomes (50, 170).
        /// </summary>
        public Point PointInPxToSubView(Point ptInPxInView)
        {
            Point ptInPxInSubView = ptInPxInView;
            ptInPxInSubView.Offset(_scrollXPx, _scrollYPx);
            Rect subDocTopLeftInSubview = this.pixelsAndIPs.ipToPixels(this.SubDocumentEditInfo.UnrotatedRectInWholeView);
            ptInPxInSubView.Offset(-subDocTopLeftInSubview.X, -subDocTopLeftInSubview.Y);
            ptInPxInSubView.Offset(-this.pixelsAndIPs.ipToPixels(this.SubDocumentEditInfo.TextPadding.Left), -this.pixelsAndIPs.ipToPixels(this.SubDocumentEditInfo.TextPadding.Top));

            if (this.SubDocumentEditInfo.IsVerticalSubDocument)
            {
                (ptInPxInSubView.X, ptInPxInSubView.Y) =
                    (ptInPxInSubView.Y, subDocTopLeftInSubview.Width - ptInPxInSubView.X);
            }
            return ptInPxInSubView;
        }

        /// <summary>
        /// Teardown order: stop the graphic editor, close any text editing inside the graphic, then
        /// clear the selection state with a null cursor.
        /// </summary>
        public void FinishEditGraphic(bool focusCursor, bool notifyChanged = true)
        {
            SelectedGraphic?.StopEditGraphic();
            StopEditingSelectedGraphicText();

            UpdateSelectedGraphic((quarefen.wordbe.Cursor)null, focusCursor, notifyChanged);
        }

        /// <summary>
        /// Builds the section properties view model on first use and subscribes to it once; later
        /// calls only refresh it. Page size and margin menu singletons are updated when they exist
        /// and a main text view model is present.
        /// </summary>
        public void UpdateSectionPropertiesInfo()
        {
            if (this._sectionPropertiesViewModel == null)
            {
                this._sectionPropertiesViewModel = new WordApp.DocProperties.SectionPropertiesViewModel(_documentViewModel.MainTextViewModel, this._model.getEditorView(), false);
                this._sectionPropertiesViewModel.SectionPropertiesApplied += SectionPropertiesViewModel_SectionPropertiesApplied;
            }

            this._sectionPropertiesViewModel.Update();
            this.CurrentSectionPropertiesViewModel = this._sectionPropertiesViewModel;

            if (WordSizeMenuItemViewModel.TheOneInstance != null &&
                this._documentViewModel.MainTextViewModel != null)
            {
                WordSizeMenuItemViewModel.TheOneInstance.CurrentPageSize = this._sectionPropertiesViewModel.SelectedPaperSize;
                FileMenuPrintMarginItem margin = this._sectionPropertiesViewModel.FindMargin();
                WordMarginMenuItemViewModel.TheOneInstance.CurrentPageMargin = margin;
            }
        }

        /// <summary>
        /// Page width from the current section converted with twipsToIP, so 12240 twips becomes
        /// twipsToIP(12240). Returns 0.01 instead of zero when the section or its width is missing.
        /// </summary>
        public double CurrentPageWidthPx
        {
            get
            {
                if (this.CurrentSectionPropertiesViewModel == null)
                {
                    return 0.01;
                }

                if (this.CurrentSectionPropertiesViewModel.PageWidth == null
                       || !this.CurrentSectionPropertiesViewModel.PageWidth.Value.HasValue)
                {
                    return 0.01;
                }

                return this.pixelsAndIPs.twipsToIP((double)(this.CurrentSectionPropertiesViewModel.PageWidth.Value.Value));
            }
        }

        public WordApp.DocProperties.FontPropertiesViewModel CurrentFontProperties
        {
            get { return _fontProperties; }
            private set
            {
                _fontProperties = value;
                NotifyPropertyChanged("CurrentFontProperties");
            }
        }

        public WordApp.DocProperties.ParagraphPropertiesViewModel CurrentParagraphProperties
        {
            get { return _paragraphProperties; }
            private set
            {
                _paragraphProperties = value;
                NotifyPropertyChanged("CurrentParagraphProperties");
            }
        }

        public WordApp.DocProperties.SectionPropertiesViewModel CurrentSectionPropertiesViewModel
        {
            get { return _sectionPropertiesViewModel; }
            private set
            {
                this._sectionPropertiesViewModel = value;
                NotifyPropertyChanged("CurrentSectionPropertiesViewModel");
                NotifyPropertyChanged("CurrentPageWidthPx");
            }
        }

        /// <summary>
        /// Repositions floating overlays on the dispatcher at Input priority instead of inside the
        /// event.
        /// </summary>
        private void SectionPropertiesViewModel_SectionPropertiesApplied()
        {
            this._dispatcher.BeginInvoke(
                () =>
                {
                    UpdateFloatingModels();
                }, DispatcherPriority.Input);
        }

        public WordApp.DocProperties.AlignmentViewModel CurrentAlignmentViewModel
        {
            get { return _alignmentViewModel; }
            private set { SetProperty(ref _alignmentViewModel, value); }
        }

        /// <summary>
        /// False when editing is disabled or a graphic is selected; IsGraphicSelected also reports
        /// true when there is no model.
        /// </summary>
        public bool CanEditTextProperties
        {
            get
            {
                return DocumentViewModel.EditFunctionsEnabled && !IsGraphicSelected();
            }
        }

        /// <summary>
        /// An explicit value wins; until one is set, the result follows CanEditTextProperties.
        /// </summary>
        public bool CanEditPageSettings
        {
            get => _canEditPageSettings ?? CanEditTextProperties;
            set => SetProperty(ref _canEditPageSettings, value);
        }

        private bool? _canEditPageSettings;
        public bool IsSingleShapeSelected
        {
            get
            {
                return SelectedGraphic.IsSingleShapeSelected;
            }
        }

        /// <summary>
        /// Format painter copying works from editable text or from a single selected shape.
        /// </summary>
        public bool CanFormatPainterCopy
        {
            get
            {
                return CanEditTextProperties || IsSingleShapeSelected;
            }
        }

        /// <summary>
        /// Each read builds a new context-menu shape properties view model for the selected
        /// graphic, or returns null when no graphic is selected.
        /// </summary>
        public WordApp.Dialogs.FormatShape.ContextMenuShapePropertiesViewModel CurrentShapeProperties
        {
            get
            {
                if (this.SelectedGraphic.HasSelectedGraphic)
                {
                    return new WordApp.Dialogs.FormatShape.ContextMenuShapePropertiesViewModel(this.DocumentViewModel, this._model.getEditorView(), this.SelectedGraphic);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the engine's graphic selection again. Skipped during an inline drag so the drag
        /// state stays intact. A graphic counts as selected only with a valid hit id and
        /// CanEditGraphic approval; anything else clears the selection state.
        /// </summary>
        public void UpdateSelectedGraphic(bool notifyChanged = true)
        {
            if (_selectedGraphic?.IsInInlineDrag == true)
            {
                return;
            }

            if (_model.getEditorView().isSelectedGraphic())
            {
                quarefen.wordbe.Cursor grCursor = _model.getEditorView().getSelectedGraphicCursor();
                if (grCursor != null && grCursor.getHitGraphicId() != quarefen.wordbe.WordBEDotNet.INVALID_OBJECT_ID)
                {
                    // The subclass hook sees the cursor before CanEditGraphic does.
                    PreUpdateSelectedGraphic(grCursor);

                    if (CanEditGraphic(grCursor))
                    {
                        UpdateSelectedGraphic(grCursor, true, notifyChanged);
                        return;
                    }
                }
            }

            // nothing selected or incomplete information
            UpdateSelectedGraphic((quarefen.wordbe.Cursor)null, true, notifyChanged);
        }

        /// <summary>
        /// Refreshes the selected graphic's rect and text bounds from the engine unless it is being
        /// dragged or resized. With no graphic selected in ink mode, only the model-dependent
        /// properties are raised again.
        /// </summary>
        private void UpdateSelectedGraphicBounds()
        {
            // Update bounds
            if (_selectedGraphic.GraphicId >= 0)
            {
                if (!_selectedGraphic.IsShapeDragResize)
                {
                    var grCursor = _model.getEditorView().getSelectedGraphicCursor();
                    _selectedGraphic.RectInWholeView = GetGraphicRectInWholeView(grCursor);
                    UpdateSelectedGraphicTextBounds();
                }
            }
            else if (IsInInkMode)
            {
                _selectedGraphic?.NotifyModelDependentProperties();
            }
        }

        /// <summary>
        /// Equal when the same reference or when type and index match; page index is not compared
        /// here.
        /// </summary>
        private bool IsSameSubDocument(quarefen.wordbe.SubDocumentInfo info1, quarefen.wordbe.SubDocumentInfo info2)
        {
            return ((info1 == info2)
                || (info1 != null && info2 != null
                    && info1.getSubDocumentType() == info2.getSubDocumentType()
                    && info1.getSubDocumentIndex() == info2.getSubDocumentIndex()));
        }

        /// <summary>
        /// True while the selected graphic hosts a single text view or a linked text box chain.
        /// </summary>
        public bool IsEditingTextBox
        {
            get
            {
                return SelectedGraphic?.WebTextViewModel != null
                    || SelectedGraphic?.LinkedTextBoxesHolder?.LinkedTextBoxes != null;
            }
        }

        /// <summary>
        /// Adds header, footer and note editing on top of textbox editing.
        /// </summary>
        public bool IsEditingSubDocument
        {
            get { return IsEditingTextBox || SubDocumentEditInfo.TextViewModel != null; }
        }

        public virtual bool ShouldFocusInText
        {
            get
            {
                return !IsEditingSubDocument;
            }
        }

        /// <summary>
        /// Matches type, index and page index against the engine's current sub-document; false
        /// unless a header, footer or note view is open.
        /// </summary>
        public bool IsEditingSubDocumentForSubDocInfo(quarefen.wordbe.SubDocumentInfo subDocInfo)
        {
            if (SubDocumentEditInfo.TextViewModel != null)
            {
                quarefen.wordbe.SubDocumentInfo currentSubDocInfo = _model.getCurrentEditingSubDocumentInfo();
                if ((currentSubDocInfo != null)
                    && (currentSubDocInfo.getSubDocumentType() == subDocInfo.getSubDocumentType())
                    && (currentSubDocInfo.getSubDocumentIndex() == subDocInfo.getSubDocumentIndex())
                    && (currentSubDocInfo.getPageIndex() == subDocInfo.getPageIndex()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A header or footer edit: a sub-document view is open and the engine's current info is a
        /// header or footer.
        /// </summary>
        public virtual bool IsEditingHeaderFooter()
        {
            return SubDocumentEditInfo.TextViewModel != null && GetSubDocumentInfo().isHeaderFooterSubDocInfo();
        }

        public quarefen.wordbe.SubDocumentInfo GetSubDocumentInfo()
        {
            return _model.getCurrentEditingSubDocumentInfo();
        }

        /// <summary>
        /// Uses the engine's current sub-document info.
        /// </summary>
        public void StartEditingOfSubDocument(quarefen.wordbe.WBEWebPresentation subDocumentPresentation, WordWebViewModel pendingWebView)
        {
            StartEditingOfSubDocument(subDocumentPresentation, pendingWebView, _model.getCurrentEditingSubDocumentInfo());
        }

        /// <summary>
        /// Attaches a loaded sub-document presentation to the right host. Textboxes in main text,
        /// header or footer become the selected graphic's text view; footnotes, endnotes, headers
        /// and footers use SubDocumentEditInfo with its resize handle and bounds. Ink mode is
        /// turned off and the table of contents overlay hidden first; other types only raise the
        /// notifications.
        /// </summary>
        public virtual void StartEditingOfSubDocument(quarefen.wordbe.WBEWebPresentation subDocumentPresentation, WordWebViewModel pendingWebView,
            quarefen.wordbe.SubDocumentInfo subDocInfo)
        {
            this.IsInInkMode = false;
            this.UpdateTableOfContents(false);
            switch (subDocInfo.getSubDocumentType())
            {
                case quarefen.wordbe.DocumentEditorTextId.mainTextTextbox:
                case quarefen.wordbe.DocumentEditorTextId.headerTextbox:
                case quarefen.wordbe.DocumentEditorTextId.footerTextbox:
                    {
                        // make cursor point to the shape
                        var cursor = this.Model.getEditorView().getCursorForGraphic(subDocInfo);
                        // The engine selects the shape first, so UpdateSelectedGraphic picks it up
                        // before the text view attaches to it.
                        this.Model.getEditorView().startEditGraphicAtCursor(cursor);
                        UpdateSelectedGraphic(true);

                        var viewModel = pendingWebView;
                        viewModel.OverwriteBackground = new SolidColorBrush(Colors.Transparent);
                        viewModel.load(subDocumentPresentation);
                        _documentViewModel.loadSubView(viewModel);
                        _selectedGraphic.WebTextViewModel = viewModel;
                        viewModel.SubDocumentContainer = _selectedGraphic;
                        _selectedGraphic.TextInfo = subDocInfo;
                        // Textbox editing and header, footer or note editing exclude each other:
                        // the other host is cleared.
                        _subDocumentEditInfo.TextViewModel = null;
                        _selectedGraphic.StartedTextBoxEdit();
                    }
                    break;

                case quarefen.wordbe.DocumentEditorTextId.footnote:
                case quarefen.wordbe.DocumentEditorTextId.endnote:
                case quarefen.wordbe.DocumentEditorTextId.header:
                case quarefen.wordbe.DocumentEditorTextId.footer:
                    {
                        var viewModel = pendingWebView;
                        viewModel.OverwriteBackground = new SolidColorBrush(Colors.Transparent);
                        viewModel.load(subDocumentPresentation);
                        _documentViewModel.loadSubView(viewModel);
                        _subDocumentEditInfo.TextViewModel = viewModel;
                        viewModel.SubDocumentContainer = _subDocumentEditInfo;
                        _subDocumentEditInfo.ResizeVM.Visible = true;
                        UpdateSubDocumentEditBounds();
                    }
                    break;
            }
            NotifyPropertyChanged("IsInkSidebarEnabled");
            NotifyPropertyChanged("IsEditingSubDocument");
        }

        public void StartEditingOfLinkedTextBox(quarefen.wordbe.WBEMultiRectSubDocPresentation subDocPresentation, WordLinkedTextBoxesViewModel model)
        {
            StartEditingOfLinkedTextBox(subDocPresentation, model, _model.getCurrentEditingSubDocumentInfo());
        }

        /// <summary>
        /// Linked-text-box counterpart of StartEditingOfSubDocument; only textbox types are
        /// handled, and the holder receives the current Viewport together with the selected
        /// graphic.
        /// </summary>
        public void StartEditingOfLinkedTextBox(quarefen.wordbe.WBEMultiRectSubDocPresentation subDocPresentation, WordLinkedTextBoxesViewModel model,
            quarefen.wordbe.SubDocumentInfo subDocInfo)
        {
            this.IsInInkMode = false;

            switch (subDocInfo.getSubDocumentType())
            {
                case quarefen.wordbe.DocumentEditorTextId.mainTextTextbox:
                case quarefen.wordbe.DocumentEditorTextId.headerTextbox:
                case quarefen.wordbe.DocumentEditorTextId.footerTextbox:
                    {
                        // make cursor point to the shape
                        var cursor = this.Model.getEditorView().getCursorForGraphic(subDocInfo);
                        this.Model.getEditorView().startEditGraphicAtCursor(cursor);
                        UpdateSelectedGraphic(true);

                        model.OverwriteBackground = new SolidColorBrush(Colors.Transparent);
                        model.load(subDocPresentation);
                        _documentViewModel.loadSubView(model);
                        LinkedTextBoxesHolder.SetDocumentViewModel(_documentViewModel, Viewport, _selectedGraphic);
                        _selectedGraphic.LinkedTextBoxesHolder = LinkedTextBoxesHolder;
                        _selectedGraphic.TextInfo = subDocInfo;
                        _subDocumentEditInfo.TextViewModel = null;
                    }
                    break;
            }
        }

        protected virtual void HeaderFooterResized(TableResizeViewModel tableResize)
        {
        }

        /// <summary>
        /// Write-only bridge into TableOfContentsHolder.
        /// </summary>
        private System.Collections.Generic.List<WordApp.ViewModels.TableOfContentsViewModel> TableOfContentsList
        {
            set
            {
                TableOfContentsHolder.TableOfContentsList = value;
            }
        }

        /// <summary>
        /// Starts text editing of the shape at the cursor unless that shape's text is already open.
        /// An invalid or different sub-document first closes any open header, footer or note view;
        /// linked text boxes get a multi-rect presentation, others a single-rect one. A null
        /// presentation from the engine leaves nothing open.
        /// </summary>
        private void StartEditTextOfShapeAtCursor(quarefen.wordbe.Cursor grCursor)
        {
            var subDocInfo = _model.getSubDocumentInfoForShapeAtCursor(grCursor);
            if (!subDocInfo.isValidSubDocumentInfo() || !IsSameSubDocument(subDocInfo, _selectedGraphic.TextInfo))
            {
                StopEditSubDocumentText();
                if (subDocInfo.isLinkedTextBox())
                {
                    var viewModel = new WordLinkedTextBoxesViewModel(_documentViewModel, new SubDocumentCommands(), PixelsAndIPs);
                    var subDocPresentation = _model.startEditTextOfShapeAtCursor(grCursor, viewModel.LinkedTextBoxesDelegate);
                    if (subDocPresentation != null)
                    {
                        StartEditingOfLinkedTextBox(subDocPresentation.asMultiRectPresentation(), viewModel);
                    }
                }
                else
                {
                    var viewModel = new WordWebViewModel(_documentViewModel, new SubDocumentCommands());
                    viewModel.OverwriteBackground = new SolidColorBrush(Colors.Transparent);
                    var subDocPresentation = _model.startEditTextOfShapeAtCursor(grCursor, viewModel.WebDelegate);
                    if (subDocPresentation != null)
                    {
                        StartEditingOfSubDocument(subDocPresentation.asSingleRectPresentation(), viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Closes a header, footer or note view; textbox editing is closed by
        /// StopEditingSelectedGraphicText instead.
        /// </summary>
        private void StopEditSubDocumentText()
        {
            if (SubDocumentEditInfo.TextViewModel != null)
            {
                SubDocumentEditInfo.TextViewModel = null;
                _documentViewModel.closeSubView();
                _model.stopEditSubDocument();
                this.NotifyPropertyChanged("IsInkSidebarEnabled");
                UpdateTableOfContents(true);
            }
        }

        public virtual void ReturnToMainTextEdit()
        {
            StopEditSubDocument(true);
        }

        /// <summary>
        /// Ends all sub-document editing: the graphic and its text first, then any header, footer
        /// or note view. When find and replace is not working inside a sub-document, its start
        /// position is flagged to be set again.
        /// </summary>
        public virtual void StopEditSubDocument(bool focusCursor = true)
        {
            FinishEditGraphic(focusCursor);
            StopEditSubDocumentText();
            if (this.DocumentViewModel?.FindReplace?.IsHittingSubDocument == false)
            {
                this.DocumentViewModel.FindReplace.FinderNeedsToSetStartPos = true;
            }
            this.NotifyPropertyChanged("IsEditingSubDocument");
        }

        /// <summary>
        /// Detaches the selected graphic's text editing: clears the text view and info, closes the
        /// sub view, stops the engine edit and empties the linked text box holder.
        /// </summary>
        private void StopEditingSelectedGraphicText()
        {
            if (SelectedGraphic?.TextInfo != null)
            {
                SelectedGraphic.WebTextViewModel = null;
                SelectedGraphic.TextInfo = null;
                _documentViewModel.closeSubView();
                _model.stopEditSubDocument();
                LinkedTextBoxesHolder.SetDocumentViewModel(null, default(Rect), null);
                _selectedGraphic.LinkedTextBoxesHolder = null;
                this.SelectedGraphic.EndedTextBoxEdit();
                this.NotifyPropertyChanged("IsInkSidebarEnabled");
            }
        }

        /// <summary>
        /// Repositions the header, footer or note edit box; does nothing while none is open.
        /// </summary>
        protected virtual void UpdateSubDocumentEditBounds()
        {
            if (this.SubDocumentEditInfo.TextViewModel != null)
            {
                quarefen.wordbe.SubDocumentInfo subDocInfo = _model.getCurrentEditingSubDocumentInfo();

                _subDocumentEditInfo.RectInWholeView = GetSubDocumentRectInWholeView(subDocInfo);
                _subDocumentEditInfo.MaxHeight = CalculateSubDocumentMaxHeight(_subDocumentEditInfo, subDocInfo);
            }
        }

        /// <summary>
        /// The base leaves the edit box height unbounded.
        /// </summary>
        protected virtual double CalculateSubDocumentMaxHeight(SubDocumentEditViewModel _subDocumentEditInfo, quarefen.wordbe.SubDocumentInfo subDocInfo)
        {
            return double.PositiveInfinity;
        }

        /// <summary>
        /// The engine gives the box in viewport pixels; converting to IP and adding the scroll
        /// gives whole-view coordinates.
        /// </summary>
        protected Rect GetSubDocumentRectInWholeView(quarefen.wordbe.SubDocumentInfo subDocInfo)
        {
            var trueSizePx = _model.getSubDocumentTextBoxInViewport(subDocInfo);
            trueSizePx = pixelsAndIPs.pixelsToIP(trueSizePx);
            trueSizePx.Offset(Scroll.X, Scroll.Y);
            return trueSizePx;
        }

        protected virtual void PreUpdateSelectedGraphic(quarefen.wordbe.Cursor grCursor)
        {
        }

        protected virtual void SelectedGraphicChanged(List<DocumentLibrary.ShapeIdType> selectedBefore)
        {
        }

        /// <summary>
        /// Hook to map a hit cursor to the cursor used for hyperlink queries; the base returns it
        /// unchanged.
        /// </summary>
        protected virtual quarefen.wordbe.Cursor GetHyperlinkCursor(quarefen.wordbe.Cursor cursor)
        {
            return cursor;
        }

        /// <summary>
        /// Synchronises SelectedGraphic with the engine's graphic selection. An invalid id, or a
        /// shape editor without a selected shape, clears the graphic state and refocuses the caret
        /// if a graphic was selected before. Otherwise ids, flags, editor, text capability and
        /// geometry are refreshed. SelectedGraphicChanged runs only when notifyChanged is set and
        /// the graphic changed.
        /// </summary>
        protected virtual void UpdateSelectedGraphic(quarefen.wordbe.Cursor grCursor, bool focusCursor, bool notifyChanged)
        {
            var editorView = _model?.getEditorView();
            if (editorView == null)
            {
                return;
            }

            int graphicId = editorView.getSelectedGraphicId();
            int documentVersion = editorView.getDocumentVersion();
            bool graphicChanged = false;
            List<DocumentLibrary.ShapeIdType> shapeIdsBefore = _selectedGraphic.ShapeIds;

            if (_selectedGraphic?.ShapeEditorViewModel?.HasSelectedShape == false)
            {
                graphicId = quarefen.wordbe.WordBEDotNet.INVALID_OBJECT_ID;
            }

            if (graphicId == quarefen.wordbe.WordBEDotNet.INVALID_OBJECT_ID)
            {
                (_selectedGraphic?.ShapeEditorViewModel as ViewModels.WordShapeEditorViewModel)?.EndCropIfNeeded();
                // Counts as a change only when a graphic was selected before: id 3 becoming
                // invalid counts, invalid staying invalid does not.
                graphicChanged = _selectedGraphic.GraphicId >= 0;
                _selectedGraphic.GraphicId = graphicId;
                _selectedGraphic.ShapeIds = new List<DocumentLibrary.ShapeIdType>();
                _selectedGraphic.StartEditCursor?.Dispose();
                _selectedGraphic.StartEditCursor = null;
                _selectedGraphic.ResetGraphicEditor();

                if (focusCursor && graphicChanged)
                {
                    this.CursorViewModel?.RequestFocus(true);
                }

                SelectedGraphicCanHaveText = false;
            }
            else
            {
                _selectedGraphic?.WordShapesEditor?.setShouldForbidShapeRotationOnTextEdit(true);
                graphicChanged = _selectedGraphic.GraphicId != graphicId;
                _selectedGraphic.GraphicId = graphicId;

                quarefen.wordbe.ShapeIds selectedShapeIds = editorView.getSelectedShapeIds();
                _selectedGraphic.ShapeIds = new List<DocumentLibrary.ShapeIdType>();
                foreach (quarefen.wordbe.ShapeIdType shapeId in selectedShapeIds)
                {
                    _selectedGraphic.ShapeIds.Add(new DocumentLibrary.ShapeIdType(shapeId.getValue()));
                }

                graphicChanged |= !shapeIdsBefore.Equals(_selectedGraphic.ShapeIds);

                // The properties editor is created once per graphic view model and later refreshed
                // in place with the same mask value.
                if (_selectedGraphic.ActiveEditor == null)
                {
                    _selectedGraphic.ActiveEditor = _model.getEditorView().createGraphicPropertiesEditor(16383, false);
                }
                else
                {
                    _model.getEditorView().refreshGraphicPropertiesEditor(_selectedGraphic.ActiveEditor, 16383);
                }

                _selectedGraphic.PageIdx = editorView.getSelectedGraphicPageIdx();
                _selectedGraphic.IsInline = editorView.isSelectedGraphicInline();
                _selectedGraphic.InlineTextPosition = editorView.getSelectedGraphicTextPosition();
                _selectedGraphic.IsImage = editorView.isSelectedGraphicImage();
                _selectedGraphic.IsSelectedShapeLine = _selectedGraphic.ActiveEditor.isSelectedShapeLine();
                _selectedGraphic.IsSingleShapeSelected = !_selectedGraphic.ActiveEditor.isSelectedGraphicGroup();

                // The hit cursor is kept so StartEditTextOfShape can later open the text of this
                // shape.
                _selectedGraphic.StartEditCursor = grCursor;
                _selectedGraphic.CanEditText = _model.canEditTextOfShape(graphicId);
                _selectedGraphic.HasText = _model.hasTextInShape(graphicId);
                _selectedGraphic.RotateTextWithShape = _model.rotateTextWithShape(graphicId);
                SelectedGraphicCanHaveText = _selectedGraphic.CanEditText;

                _selectedGraphic.RectInWholeView = GetGraphicRectInWholeView(grCursor);
                UpdateSelectedGraphicTextBounds();

                if (graphicChanged)
                {
                    (_selectedGraphic?.ShapeEditorViewModel as ViewModels.WordShapeEditorViewModel)?.EndCropOnSelectedGraphicChangeIfNeeded();
                }

                // Same graphic but a newer document version: the UI is forced to read it again.
                if (!graphicChanged && _selectedGraphic.DocumentVersion != documentVersion)
                {
                    _selectedGraphic.ForceUpdateUI();
                }

                _selectedGraphic.DocumentVersion = documentVersion;
            }

            // Notifications are posted to the dispatcher so bindings read the new state after this
            // update finishes.
            NotifyGraphicRelatedPropertiesChanged(DispatcherPriority.Input);

            if (notifyChanged && graphicChanged)
            {
                SelectedGraphicChanged(shapeIdsBefore);
            }
        }

        private void NotifyGraphicRelatedPropertiesChanged(DispatcherPriority priority = DispatcherPriority.Input)
        {
            _dispatcher.BeginInvoke(NotifyGraphicRelatedPropertiesChangedImpl, priority);
        }

        private void NotifyGraphicRelatedPropertiesChangedImpl()
        {
            NotifyPropertyChanged("IsGrWrapTextInFrontOfText");
            NotifyPropertyChanged("IsGrWrapTextBehindText");
            NotifyPropertyChanged("IsGrWrapTextTopAndBottom");
            NotifyPropertyChanged("IsGrWrapTextThrough");
            NotifyPropertyChanged("IsGrWrapTextTight");
            NotifyPropertyChanged("IsGrWrapTextSquare");
            NotifyPropertyChanged("IsSelectedGraphicFloating");
            NotifyPropertyChanged("GrWrapTextInlineWithTextVisibility");
            NotifyPropertyChanged("IsGrWrapTextInlineWithText");
            NotifyPropertyChanged("CurrentShapeProperties");
            NotifyPropertyChanged("CanEditTextProperties");
            NotifyPropertyChanged("CanFormatPainterCopy");
            NotifyPropertyChanged("TheCursorDebugString");
            NotifyPropertyChanged("IsFormatShapeAvailable");
        }

        private void UpdateSelectedGraphicTextBounds()
        {
            if (_selectedGraphic != null && _selectedGraphic.GraphicId >= 0 && _selectedGraphic.CanEditText)
            {
                // Text bounds come back in twips relative to the graphic. For text that rotates
                // with the shape, the height is capped at the graphic's height and the top at 0,
                // so bounds at y -5 with height 300 in a graphic 200 high become y 0, height 200.
                Rect textBoundsTw = _model.getTextBoundsForTextInShape(_selectedGraphic.GraphicId, noTextHeightForTextEditorInShapeTw, _selectedGraphic.RotateTextWithShape, true);
                Rect textBounds = pixelsAndIPs.twipsToIP(textBoundsTw);
                if (_selectedGraphic.RotateTextWithShape)
                {
                    textBounds.Height = Math.Min(textBounds.Height, _selectedGraphic.Height);
                    textBounds.Y = Math.Max(0, textBounds.Y);
                }

                _selectedGraphic.TextBoundsInGraphic = textBounds;
            }
        }

        /// <summary>
        /// Opens text editing for the selected graphic. Needs a shape editor not applying changes
        /// (a missing editor also blocks), optionally the right to run change commands, a stored
        /// start cursor and editable text. Returns whether an edit was started; the textbox edit
        /// flag is raised whenever the graphic is in text editing, even if it was already open.
        /// </summary>
        public bool StartEditTextOfShape(bool checkCanExecuteChangeCommand = true)
        {
            bool started = false;
            bool canStart = SelectedGraphic?.ShapeEditorViewModel?.IsPerformingChanges == false;

            if (checkCanExecuteChangeCommand)
            {
                canStart &= DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand);
            }

            if (canStart && _selectedGraphic.StartEditCursor != null && _selectedGraphic.CanEditText)
            {
                StopEditSubDocumentText();
                StartEditTextOfShapeAtCursor(_selectedGraphic.StartEditCursor);
                started = true;
            }

            if (_selectedGraphic.IsEditingText)
            {
                SelectedGraphic.StartedTextBoxEdit();
            }

            return started;
        }

        /// <summary>
        /// After a start, places the caret at the hit point: linked boxes take the IP point
        /// directly, while a single text view needs it shifted by the scroll minus the text bounds
        /// origin.
        /// </summary>
        internal bool StartEditTextOfShapeAtHitPosition(Point hitPosition)
        {
            if (StartEditTextOfShape(true))
            {
                if (SelectedGraphic.TextInfo.isLinkedTextBox())
                {
                    SelectedGraphic.LinkedTextBoxesHolder.LinkedTextBoxes.SetCursorToPoint(hitPosition);
                }
                else
                {
                    Point textBoundsLocation = SelectedGraphic.TextBoundsInWholeView.Location;
                    hitPosition.Offset(Scroll.X - textBoundsLocation.X, Scroll.Y - textBoundsLocation.Y);
                    SelectedGraphic.WebTextViewModel.SetCursorToPoint(hitPosition);
                }

                UpdateSelectedGraphic(true);
                return true;
            }

            return false;
        }

        public void StopEditTextOfShape()
        {
            if (_selectedGraphic != null && _selectedGraphic.IsEditingText)
            {
                StopEditingSelectedGraphicText();
            }
        }

        /// <summary>
        /// Runs select-all as a read command through callAsyncTask.
        /// </summary>
        public async void SelectAllText()
        {
            await this._documentViewModel.callAsyncTask(() => { Model.getEditorView().selectAll(); }, CommandTypeFlags.ReadCommand, "MakeSelectionAsynTask");
        }

        /// <summary>
        /// Converts an editor-relative point into the whole view by adding the graphic's offset
        /// minus the scroll, then to pixels, and hit-tests it. Returns the text position through
        /// textPosition and a caret rect narrowed to width 1.
        /// </summary>
        public Rect InlinePositionForPoint(Point positionRelativeToEditor, out int textPosition)
        {
            positionRelativeToEditor.Offset(SelectedGraphic.Left - Scroll.X, SelectedGraphic.Top - Scroll.Y);
            positionRelativeToEditor = pixelsAndIPs.ipToPixels(positionRelativeToEditor);
            quarefen.wordbe.Cursor cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(positionRelativeToEditor));
            textPosition = cursor.getTextPos();
            Rect cursorRect = GetCursorRectInWholeView(cursor);
            cursorRect.Width = 1;
            return cursorRect;
        }

        /// <summary>
        /// Modal dialog over a temporary span properties editor; changes apply only on OK, and
        /// set-as-default also stores them as defaults. DataContext is cleared before the editor is
        /// disposed.
        /// </summary>
        public async void OpenFontDialog(bool setAsDefaultButtonEnabled = true)
        {
            using (quarefen.wordbe.SpanPropertiesEditor spanPropertiesEditor = _model.getEditorView().createSpanPropertiesEditor(false, false))
            {
                var fontPropertiesViewModel = new WordApp.DocProperties.FontPropertiesViewModel(_documentViewModel, _model.getEditorView(), spanPropertiesEditor, false);
                var dlg = new WordApp.Dialogs.FontEdit.FontDialog(setAsDefaultButtonEnabled) { DataContext = fontPropertiesViewModel };
                dlg.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    await fontPropertiesViewModel.ApplySpanProperties();
                    if (dlg.SetAsDefault)
                    {
                        fontPropertiesViewModel.SaveAsDefaults(_documentViewModel);
                    }
                }

                dlg.DataContext = null;
            }
        }

        /// <summary>
        /// Same flow as the font dialog, over a temporary paragraph properties view model.
        /// </summary>
        public async void OpenParagraphPropertiesDialog()
        {
            using (var paragraphPropertiesViewModel = new WordApp.DocProperties.ParagraphPropertiesViewModel(_documentViewModel, _model.getEditorView(), false))
            {
                var dlg = new WordApp.Dialogs.ParagraphPropertiesDialog(true);
                dlg.DataContext = paragraphPropertiesViewModel;
                dlg.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    await paragraphPropertiesViewModel.ApplyParagraphPropertiesTask();
                    if (dlg.SetAsDefault)
                    {
                        paragraphPropertiesViewModel.SaveAsDefaults(_documentViewModel);
                    }
                }

                dlg.DataContext = null;
            }
        }

        /// <summary>
        /// Awaitable variant of the same flow for section properties; param is handed to the dialog
        /// unchanged.
        /// </summary>
        public async Task OpenPageSetupPropertiesDialog(object param)
        {
            using (var sectionPropertiesViewModel = new WordApp.DocProperties.SectionPropertiesViewModel(_documentViewModel.MainTextViewModel, _model.getEditorView(), false))
            {
                var dlg = new WordApp.Dialogs.PageSetupPropertiesDialog(param);
                dlg.DataContext = sectionPropertiesViewModel;
                dlg.ShowDialog();

                if (dlg.DialogResult == true)
                {
                    await sectionPropertiesViewModel.ApplyPropertiesAsync();
                    if (dlg.SetAsDefault)
                    {
                        sectionPropertiesViewModel.SaveAsDefaults(_documentViewModel);
                    }
                }

                dlg.DataContext = null;
            }
        }

        /// <summary>
        /// Opens the format shape dialog for this presenter's selected graphic with collaboration
        /// sync blocked while it is open; without one, defers to the main text view model when that
        /// has a selected graphic.
        /// </summary>
        public void OpenShapePropertiesDialog()
        {
            if (SelectedGraphic.HasSelectedGraphic)
            {
                using (new MiraLor.ViewModels.Collaboration.ScopedCollaborationSyncBlocker(DocumentViewModel?.Collaboration))
                using (var shapePropertiesViewModel = new WordApp.Dialogs.FormatShape.DialogShapePropertiesViewModel(DocumentViewModel, _model.getEditorView(), false))
                {
                    var dlg = new WordApp.Dialogs.FormatShape.FormatShapeDialog() { DataContext = shapePropertiesViewModel };
                    dlg.ShowDialog();
                    dlg.DataContext = null;
                    return;
                }
            }

            if (DocumentViewModel.MainTextViewModel.SelectedGraphic.HasSelectedGraphic)
            {
                DocumentViewModel.MainTextViewModel.OpenShapePropertiesDialog();
            }
        }

        /// <summary>
        /// Pairs with UndoRedoExecuted: records ink mode, completes any IME composition, leaves ink
        /// mode and drops table infos before the undo or redo runs.
        /// </summary>
        public UndoRedoState BeforeUndoRedo()
        {
            var state = new UndoRedoState() { WasInInkMode = IsInInkMode };
            this.CursorViewModel.TextEditor.RequestCompleteComposition();
            IsInInkMode = false;
            ClearTableInfos();
            return state;
        }

        /// <summary>
        /// Restores the ink mode saved by BeforeUndoRedo, scrolls the selection into view, and
        /// re-syncs crop mode, the shape editor and page borders.
        /// </summary>
        public void UndoRedoExecuted(UndoRedoState undoRedoState)
        {
            this.CursorViewModel?.TextEditor?.NotifyTextChanged();
            IsInInkMode = undoRedoState.WasInInkMode;
            MakeSelectionVisible();

            if (SelectedGraphic?.ShapeEditorViewModel?.IsCrop == true)
            {
                SelectedGraphic?.ShapeEditorViewModel?.OnCropStarted();
            }

            if (SelectedGraphic?.HasSelectedGraphic == true)
            {
                SelectedGraphic?.ShapeEditorViewModel?.OnShapeChanged();
            }

            PageBordersVM?.UndoRedoExecuted();
        }

        public void GoTo(int startTextPos, int endTextPos, bool staticStartBeVisible = false)
        {
            _model.goTo(startTextPos, endTextPos);
            MakeSelectionVisible(staticStartBeVisible);
        }

        public void GoToWithoutMakingSelectionVisible(int startTextPos, int endTextPos)
        {
            _model.goTo(startTextPos, endTextPos);
        }

        /// <summary>
        /// Resolves a bookmark by name and runs the shared go-to-bookmark command.
        /// </summary>
        public void GotoBookmark(string name)
        {
            quarefen.wordbe.Bookmark bookmark = DocumentViewModel.BookmarksViewModel.BookmarkManager.getBookmarkFromName(name);
            DocumentEditorCommands.GoToBookmarkCommand.Execute(bookmark);
        }

        /// <summary>
        /// Find's go-to passes stopContinuesCommand through to the editor view, then reveals the
        /// selection.
        /// </summary>
        public void GoToFromFind(int startTextPos, int endTextPos, bool stopContinuesCommand)
        {
            _model.getEditorView().goTo(startTextPos, endTextPos, stopContinuesCommand);
            MakeSelectionVisible();
        }

        /// <summary>
        /// Clamps past-the-end positions to the last one, so 150 in a text of length 100 becomes
        /// 99, and keeps the static end visible.
        /// </summary>
        public void GoTo(int textPosition)
        {
            if (textPosition >= _model.getEditorView().getTextLength())
            {
                textPosition = _model.getEditorView().getTextLength() - 1;
            }

            GoTo(textPosition, textPosition, true);
        }

        protected virtual void HideSelectionOverlay(bool hideSelection)
        {
        }


        #region PageContent

        /// <summary>
        /// Bound recomputation is posted to the dispatcher.
        /// </summary>
        protected virtual void subDocumentHeightChanged()
        {
            _dispatcher.BeginInvoke(() =>
            {
                UpdateSubDocumentHeight();
            });
        }

        protected virtual void UpdateSubDocumentHeight()
        {
            UpdateSelectedGraphicTextBounds();
            UpdateSubDocumentEditBounds();
        }

        /// <summary>
        /// Recomputes every overlay that depends on layout: caret bounds, composition, graphic
        /// selection and bounds, sub-document box, table border handle, auto-correct marks and
        /// linked text boxes. Nothing happens while a viewport update is pending, because the
        /// deferred UpdateViewport calls this method again.
        /// </summary>
        internal virtual void UpdateFloatingModels()
        {
            if (!_updateViewportPending)
            {
                UpdateCursorBoundsFromModel();
                UpdateCompositionDecoration();
                UpdateSelectedGraphic();
                UpdateSelectedGraphicBounds();
                UpdateSubDocumentEditBounds();
                UpdateSelectedTableBorder();
                UpdateAppliedCorrections();
                UpdateLinkedTextBoxes();

                NotifyPropertyChanged("CurrentPageWidthPx");
                NotifyPropertyChanged("PagePrintMarginIP");

                _freeHandDrawing.Viewport = this.Viewport;

                // With a range selection, the touch handle rects come straight from the engine
                // cursors.
                if (TheCursor == null)
                {
                    UpdateCursorRectsFromModel();
                }
            }
        }

        /// <summary>
        /// A collapsed selection reuses the static caret rect for both touch handles; otherwise
        /// each end gets its own symbol rect.
        /// </summary>
        private void UpdateCursorRectsFromModel()
        {
            var staticCursor = _model.getEditorView().getStaticCursor();
            var movingCursor = _model.getEditorView().getMovingCursor();
            int staticPos = staticCursor.getTextPos();
            int movingPos = movingCursor.getTextPos();
            if (staticPos == movingPos)
            {
                UpdateStaticCursorRectForCursor(staticCursor, true);
                TouchSelectionViewModel.MovingCursorRectInWholeView = TouchSelectionViewModel.StaticCursorRectInWholeView;
                TouchSelectionViewModel.MovingCursorRectInViewport = TouchSelectionViewModel.StaticCursorRectInViewport;
            }
            else
            {
                UpdateStaticCursorRectForCursor(staticCursor);
                UpdateMovingCursorRectForCursor(movingCursor);
            }
        }

        /// <summary>
        /// Clamps a pixel scroll origin to 0..(whole - viewport), rounded. A whole height of 5000
        /// with an 800 viewport allows 0..4200, so 4500 becomes 4200; when the document is smaller
        /// than the viewport the maximum is negative and the result is 0.
        /// </summary>
        private System.Windows.Point CalculateValidScroll(System.Windows.Point topLeft)
        {
            var result = topLeft;

            double minY = 0;
            double maxY = System.Math.Round(this.WholeHeightPx - this._viewportHeightPx);
            double minX = 0;
            double maxX = System.Math.Round(WholeWidthPx - this._viewportWidthPx);

            result.X = System.Math.Min(result.X, maxX);
            result.X = System.Math.Max(result.X, minX);

            result.Y = System.Math.Min(result.Y, maxY);
            result.Y = System.Math.Max(result.Y, minY);

            return result;
        }

        /// <summary>
        /// Pushes a selection edited on the view side, in visible positions, to the engine as
        /// absolute positions clamped to length - 1; an unchanged selection is skipped. During a
        /// mouse gesture the start cursor is then read again from the engine.
        /// </summary>
        private void CursorViewMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selection")
            {
                var newSelection = this._cursorViewModel.Selection;
                if (!newSelection.Equals(this._currentSelection))
                {
                    int len = _model.getEditorView().getTextLength();
                    int staticPos = System.Math.Min(VisibleToAbsoluteTextPosition(newSelection.Start), len - 1);
                    int movingPos = System.Math.Min(VisibleToAbsoluteTextPosition(newSelection.End), len - 1);
                    _model.getEditorView().goTo(staticPos, movingPos, false);
                    this._currentSelection = newSelection;
                }

                if (MouseStatus.MouseDownStartCursor != null)
                {
                    MouseStatus.MouseDownStartCursor = _model.getEditorView().getStaticCursor();
                }
            }
        }

        /// <summary>
        /// Teardown before closing: stops the zoom timer, detaches the text change listener, ends
        /// sub-document editing and IME composition, clears track changes, unhooks handlers,
        /// cancels table selection work and the pending properties update, and drops command and
        /// page border objects. The model stays set; closeDocument releases it.
        /// </summary>
        public virtual void willCloseDocument()
        {
            this._setZoomTimer?.Dispose();
            this._setZoomTimer = null;
            if (_textDocumentChangeEvents != null)
            {
                this.Model.unregisterTextChangeListener(this._textDocumentChangeEvents);
                this._textDocumentChangeEvents.Dispose();
                this._textDocumentChangeEvents = null;
            }
            StopEditSubDocument(true);
            _cursorViewModel.TextEditor.RequestCompleteComposition();
            this.WordTrackChanges.ClearTrackChangesManager();

            this._documentViewModel.PropertyChanged -= DocumentViewModel_PropertyChanged;
            this._cursorViewModel.PropertyChanged -= new PropertyChangedEventHandler(CursorViewMode_PropertyChanged);

            SelectedGraphic.ResetGraphicEditor();
            this.TableSelectionManager?.CancelAll();
            _documentEditorCommands.willCloseDocument();
            _documentEditorCommands = null;
            this._insertShapeViewModel = null;
            _updatePropertiesOp?.Abort();
            _updatePropertiesOp = null;
            this.PageBordersVM = null;
        }

        /// <summary>
        /// Model is set to null first, which runs RefreshFromModel with no model, and only then is
        /// the old model closed and disposed.
        /// </summary>
        public virtual void closeDocument()
        {
            applicationSettingsChangedSubscription?.Dispose();
            this._wordTrackChanges = null;
            quarefen.wordbe.WBEDocPresentation oldModel = _model;
            this.Model = null;
            oldModel.closeDocument();
            oldModel.Dispose();
        }

        #endregion PageContent

        #region Find & replace

        private void MessageDialogShow(string msgText, string msgTitle, string btnTitle)
        {
            ShowMessageDialog dlg = new ShowMessageDialog(msgText, msgTitle, btnTitle);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Handler for Find/Replace command. 
        /// </summary>
        /// <param name="parameter">null - Open Find/Replace dialog with current tab,
        /// 0 - Open Find/Replace dialog with Find tab,
        /// 1 - Open Find/Replace dialog with Replace tab (the dialog's tab index, as the repeat
        /// of a replace passes it). </param>
        public void OpenFindReplace(object parameter)
        {
            // If the conversion leaves tabIndex at -1, the dialog keeps its current tab.
            if (parameter != null)
            {
                int tabIndex = -1;
                QuareFen.Wpf.ConvertUtils.ValueOf<int>(parameter, ref tabIndex);

                if (tabIndex >= 0)
                {
                    this.DocumentViewModel.FindReplace.SetActiveStartupTab(tabIndex);
                }
            }

            DocumentViewModel.FindReplace.RunDialog();
        }

        /// <summary>
        /// Handler for Insert Symbol command
        /// </summary>
        public void OpenFindInsertSymbol(object parameter)
        {
            // A null or non-font parameter passes a null font name to FromString.
            MiraLor.FontListItemViewModel fontListItem = parameter as MiraLor.FontListItemViewModel;
            // The manager and its InsertCharacter subscription are created once and reused.
            if (_insertSymbol == null)
            {
                _insertSymbol = new MiraLor.InsertSymbolManager();
                _insertSymbol.InsertCharacter += new MiraLor.InsertCharacterHandler(_insertSymbol_InsertCharacter);
            }

            _insertSymbol.RunInsertSymbol(MiraLor.FontListItemViewModel.FromString(fontListItem?.FontName));
        }

        /// <summary>
        /// Handler for Insert Symbol - when the user clicks on a symbol on the palette
        /// </summary>
        private void _insertSymbol_InsertCharacter(object sender, int symbol, MiraLor.FontListItemViewModel fontListItem)
        {
            // Inserting into a selected graphic first opens its text and moves the caret to its
            // end; the symbol then goes into whichever view model is active.
            quarefen.wordbe.EditFont font = WordApp.DocProperties.EditFontPropertyViewModel.FontListItemToEditFont(fontListItem);

            if (SelectedGraphic.HasSelectedGraphic)
            {
                StartEditTextOfShape(true);
                SelectedGraphic.WebTextViewModel.MoveToBottomSync(false);
            }

            DocumentViewModel.ActiveViewModel.Model.getEditorView().insertSymbol(symbol, font);
        }

        public void ShowRevealFormattingDialog()
        {
            MessageDialogShow(_model.getEditorView().dumpTextProperties(), "Text Properties", "Close");
        }

        #endregion Find & replace

        #region KeyboardInput

        /// <summary>
        /// A bool argument sets the state, null toggles it. Overlays are refreshed on the main text
        /// view model once the dispatcher runs.
        /// </summary>
        public void ShowSpecialSymbols(object arg)
        {
            bool showSpecialSymbols = arg != null ? (bool)arg : !IsShowingFormatingSymbols;

            this._model.showFormatingSymbols(showSpecialSymbols);

            NotifyPropertyChanged("IsShowingFormatingSymbols");

            _dispatcher.BeginInvoke(DocumentViewModel.MainTextViewModel.UpdateFloatingModels);
        }

        /// <summary>
        /// gets the current value of <see cref="_moveTabStopCommand"/> 
        /// </summary>
        /// <seealso cref="MoveTabStopCommandArgs"/>
        /// <seealso cref="AddTabStopCommandArgs"/>
        /// <seealso cref="DeleteTabStopCommandArgs"/>
        public ICommand TabStopCommand => _moveTabStopCommand ?? (_moveTabStopCommand = new MouseCommandCancelingDelegateCommand(AddMoveOrDeleteTabStop));

        /// <summary>
        /// gets the current value of <see cref="_moveTableBorderCommand"/> 
        /// </summary>
        /// <seealso cref="TableResizeBorderArg"/>
        public ICommand MoveTableBorderCommand => _moveTableBorderCommand ?? (_moveTableBorderCommand = new MouseCommandCancelingDelegateCommand(TableBorderResize));

        /// <summary>
        /// Gets the command used to capitalize the currently selected text
        /// </summary>
        /// <seealso cref="ChangeTextCapitalization"/>
        public ICommand ChangeTextCapitalizationCommand => _changeTextCapitalizationCommand ?? (_changeTextCapitalizationCommand = new DelegateCommand(arg => ChangeTextCapitalization()));

        /// <summary>
        /// Resolves the ruler's border index against the vectors stored by the last
        /// UpdateCurrentTableCell; vertical borders use the column vector, others the row vector.
        /// </summary>
        private void TableBorderResize(object arg)
        {
            quarefen.wordbe.TableBorderInfo borderInfo = null;

            TableResizeBorderArg resizeData = arg as TableResizeBorderArg;
            if (resizeData.VerticalBorder)
            {
                borderInfo = _currentTableColumnBorderInfo[resizeData.BorderIndex];
            }
            else
            {
                borderInfo = _currentTableRowBorderInfo[resizeData.BorderIndex];
            }

            _model.getEditorView().tableResizeBorder(borderInfo, (float)resizeData.Delta);
        }

        /// <summary>
        /// invoked from <see cref="TabStopCommand"/> to add/move/remove a tab stop
        /// </summary>
        /// <param name="arg">an object containing details about the action to be performed</param>
        /// <seealso cref="MoveTabStopCommandArgs"/>
        /// <seealso cref="AddTabStopCommandArgs"/>
        /// <seealso cref="DeleteTabStopCommandArgs"/>
        private void AddMoveOrDeleteTabStop(object arg)
        {
            // Move and add set TabStopsViewModel to null afterwards; remove keeps it.
            switch (arg)
            {
                case MoveTabStopCommandArgs moveData:
                    this.CurrentParagraphProperties.TabStopsViewModel.MoveTab(moveData.ThumbIndex, (int)moveData.DeltaDistance, setToModel: true);
                    this.CurrentParagraphProperties.TabStopsViewModel = null;
                    break;

                case DeleteTabStopCommandArgs deleteData:
                    this.CurrentParagraphProperties.TabStopsViewModel.RemoveTab((int)deleteData.Position);
                    break;

                case AddTabStopCommandArgs addData:
                    {
                        this.CurrentParagraphProperties.TabStopsViewModel.AddNewTab((int)addData.Position, addData.Alignment, setToModel: true);
                        this.CurrentParagraphProperties.TabStopsViewModel = null;
                        break;
                    }
            }
        }

        /// <summary>
        /// Performs the capitalization of the currently selected text
        /// </summary>
        /// <seealso cref="ChangeTextCapitalizationCommand"/>
        private async void ChangeTextCapitalization()
        {
            await this._documentViewModel.callAsyncTask(() => { this._model.getEditorView().changeTextCapitalizationBaseOnCurrentSelection(); }, CommandTypeFlags.ChangeCommand, "ChangeTextCapitalization");
        }

        /// <summary>
        /// gets the current value of <see cref="_showTableGridLinesCommand"/> 
        /// </summary>
        public ICommand ShowTableGridLinesCommand => this._showTableGridLinesCommand ?? (this._showTableGridLinesCommand = new DelegateCommand(arg => ShowTableGridLines(!this.IsShowingTableGridLines)));

        /// <summary>
        /// Shows or hides grid lines in the engine, sets the document's grid line check, and writes
        /// the choice to application settings.
        /// </summary>
        public void ShowTableGridLines(bool showGridlines)
        {
            this._model.showTableGridLines(showGridlines);
            this.DocumentViewModel.ShowTableGridLinesCheck = true;
            this.NotifyPropertyChanged("IsShowingTableGridLines");
            applicationSettingsRepository.Write(settings => settings.ShowTableGridLines = showGridlines);
        }

        /// <summary>
        /// gets the command used to show dump of text properties
        /// </summary>
        public ICommand ShowDumpOfTextProperties => null;

        /// <summary>
        /// gets the command used to open the Find/Replace dialog
        /// </summary>
        public ICommand FindReplaceCommand
        {
            // A new command is built on every read, unlike the cached commands above.
            get
            {
                return new DelegateCommand(arg => OpenFindReplace(arg), CanExecuteFindReplace);
            }
        }

        /// <summary>
        /// gets the command used to open the Insert Symbol dialog
        /// </summary>
        public ICommand InsertSymbolCommand
        {
            get
            {
                return new DelegateCommand(arg => OpenFindInsertSymbol(arg));
            }
        }

        /// <summary>
        /// gets the command used to open the Font dialog
        /// </summary>
        public ICommand OpenFontDialogCommand
        {
            get
            {
                return new DelegateCommand(arg => OpenFontDialog());
            }
        }

        /// <summary>
        /// gets the command used to open the Paragraph dialog
        /// </summary>
        public ICommand OpenParagraphDialogCommand
        {
            get
            {
                return new DelegateCommand(arg => OpenParagraphPropertiesDialog());
            }
        }

        #endregion KeyboardInput

        #region TextProperties

        /// <summary>
        /// Wrap flags are true only when a graphic is selected and its editor holds this wrap type;
        /// NotifyGraphicRelatedPropertiesChangedImpl raises them all.
        /// </summary>
        public bool IsGrWrapTextInlineWithText { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeInlineWithText); } }

        public bool IsSelectedGraphicFloating { get { return !IsGrWrapTextInlineWithText; } }

        /// <summary>
        /// Inline wrapping is offered only for graphics in the main text.
        /// </summary>
        public Visibility GrWrapTextInlineWithTextVisibility
        {
            get
            {
                if (!this.Model.getEditorView().isSelectedGraphicInMainText()) return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        public bool IsGrWrapTextSquare { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeSquare); } }

        public bool IsGrWrapTextTight { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeTight); } }

        public bool IsGrWrapTextThrough { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeThrough); } }

        public bool IsGrWrapTextTopAndBottom { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeTopAndBottom); } }

        public bool IsGrWrapTextBehindText { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeBehind); } }

        public bool IsGrWrapTextInFrontOfText { get { return this.IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicPropertiesEditor.WrapTypeOnTop); } }

        /// <summary>
        /// Without a model or editor view both inline and floating read false.
        /// </summary>
        public bool IsSelectedTableInline => this.Model?.getEditorView()?.isSelectedTableFloating() == false;

        public bool IsSelectedTableFloating => this.Model?.getEditorView()?.isSelectedTableFloating() == true;


        private bool IsSelectedGraphicWrapTypeEqualTo(quarefen.wordbe.GraphicWrapType wrapType)
        {
            if (IsGraphicSelected()
                && SelectedGraphic?.ActiveEditor?.wrapTypeProperty?.hasValue() == true
                && SelectedGraphic?.ActiveEditor?.wrapTypeProperty?.value().equals(wrapType) == true)
            {
                return true;
            }

            return false;
        }

        public bool HasTableSelected
        {
            get { return IsTableSelected(); }
        }

        public quarefen.wordbe.TextDirectionProperty TextDirection
        {
            get { return _model.getEditorView().getTextDirection(); }
        }

        public bool CanMakeSelectedTableInline => this.Model?.getEditorView()?.canMakeSelectedTableInline() == true;

        /// <summary>
        /// The table cell margin setters raise only when the value changes.
        /// </summary>
        public int CurrentTableCellLeftMargin
        {
            get { return _currentTableCellLeftMargin; }
            set
            {
                if (_currentTableCellLeftMargin != value)
                {
                    _currentTableCellLeftMargin = value;
                    NotifyPropertyChanged("CurrentTableCellLeftMargin");
                }
            }
        }

        public int CurrentTableCellRightMargin
        {
            get { return _currentTableCellRightMargin; }
            set
            {
                if (_currentTableCellRightMargin != value)
                {
                    _currentTableCellRightMargin = value;
                    NotifyPropertyChanged("CurrentTableCellRightMargin");
                }
            }
        }

        public int CurrentTableCellTopMargin
        {
            get { return _currentTableCellTopMargin; }
            set
            {
                if (_currentTableCellTopMargin != value)
                {
                    _currentTableCellTopMargin = value;
                    NotifyPropertyChanged("CurrentTableCellTopMargin");
                }
            }
        }

        public int CurrentTableCellBottomMargin
        {
            get { return _currentTableCellBottomMargin; }
            set
            {
                if (_currentTableCellBottomMargin != value)
                {
                    _currentTableCellBottomMargin = value;
                    NotifyPropertyChanged("CurrentTableCellBottomMargin");
                }
            }
        }

        /// <summary>
        /// Replaced only when the new list differs item by item; the first assignment always raises
        /// because the old list is null.
        /// </summary>
        public List<RulerBorderInfo> CurrentTableRowMovingBorders
        {
            get { return _currentTableRowMovingBorders; }
            set
            {
                if (_currentTableRowMovingBorders?.SequenceEqual(value) != true)
                {
                    _currentTableRowMovingBorders = value;
                    NotifyPropertyChanged("CurrentTableRowMovingBorders");
                }
            }
        }

        public List<RulerBorderInfo> CurrentTableColumnMovingBorders
        {
            get { return _currentTableColumnMovingBorders; }
            set
            {
                if (_currentTableColumnMovingBorders?.SequenceEqual(value) != true)
                {
                    _currentTableColumnMovingBorders = value;
                    NotifyPropertyChanged("CurrentTableColumnMovingBorders");
                }
            }
        }

        public bool IsTableSelected()
        {
            return this.Model?.getEditorView()?.isSelectionInSingleTable() == true;
        }

        public virtual bool CanChangeTextDirection
        {
            get { return IsTableSelected(); }
        }

        /// <summary>
        /// A selected graphic id other than -1 counts as selected. With no model it returns true,
        /// which keeps text property editing disabled.
        /// </summary>
        public bool IsGraphicSelected()
        {
            if (this.Model == null)
            {
                return true;
            }

            return this.Model.getEditorView()?.getSelectedGraphicId() != -1;
        }

        public bool IsStandardSelection()
        {
            return this.Model?.getEditorView()?.getSelection()?.getSelectionType() == quarefen.wordbe.Selection.SelectionType.STANDARD_SELECTION;
        }

        public bool HasSelection => this.Model?.getEditorView()?.getSelection().isEmpty() == false;

        public bool IsCellSelection => this.Model?.getEditorView()?.isCellSelection() == true;

        public bool IsShapeToolbarVisible
        {
            get { return SelectedGraphic.ActiveEditor != null; }
        }

        /// <summary>
        /// Format shape needs an editor with a single shape or a line selected, not a group.
        /// </summary>
        public bool IsFormatShapeAvailable
        {
            get
            {
                return SelectedGraphic.ActiveEditor != null
                    && (SelectedGraphic.ActiveEditor.isSelectedGraphicSingleShape() || SelectedGraphic.ActiveEditor.isSelectedShapeLine());
            }
        }

        public bool IsPictureSelected
        {
            get { return SelectedGraphic.ActiveEditor != null && SelectedGraphic.ActiveEditor.selectedGraphicHasImage(); }
        }

        public bool IsHyperlinkSelected()
        {
            return this.Model.getEditorView().isHyperlinkSelected();
        }

        /// <summary>
        /// Null without a model.
        /// </summary>
        public quarefen.wordbe.TDTextRange GetSpellErrorRangeAtCursor()
        {
            return this.Model?.rangeOfSpellErrorAtCursor();
        }

        public quarefen.wordbe.TDTextRange FindNextMisspelled()
        {
            return this.Model.findNextMisspelled();
        }

        public quarefen.wordbe.TDTextRange FindPreviousMisspelled()
        {
            return this.Model.findPreviousMisspelled();
        }

        public void replaceMisspelled(string replaceWord)
        {
            this.Model.replaceMisspelled(replaceWord);
        }

        public void replaceRepeatingMisspelled(string replaceWord)
        {
            this.Model.replaceRepeatingMisspelled(replaceWord);
        }

        /// <summary>
        /// A null range gives null rather than an empty list.
        /// </summary>
        public IList<string> GetSpellSuggestionsForRange(quarefen.wordbe.TDTextRange range)
        {
            if (range != null)
            {
                return this.Model.getSpellSuggestionsForErrorRange(range);
            }

            return null;
        }

        public void AddToDictionary(quarefen.wordbe.TDTextRange range)
        {
            if (range != null)
            {
                this.Model.addTextAtRangeToUserDictionary(range);
            }
        }

        public void IgnoreWord(quarefen.wordbe.TDTextRange range)
        {
            if (range != null)
            {
                this.Model.addTextAtRangeToIgnoreList(range);
            }
        }

        /// <summary>
        /// Returns the word at the caret only when it is already in the user dictionary; null for
        /// range selections.
        /// </summary>
        public quarefen.wordbe.TDTextRange GetWordRangeIfWordIsCorrect()
        {
            if (TheCursor != null)
            {
                quarefen.wordbe.TDTextRange wordRange = this.Model.getEditorView().getWordAtCursor(
                    new quarefen.wordbe.GetWordAtCursorParams() { getPreviousWordAtWordEnd = false, returnEmptyRangeForParagraphBreak = true });
                if (this.Model.isTextAtRangeInUserDictionary(wordRange))
                {
                    return wordRange;
                }
            }

            return null;
        }

        public void RemoveFromDictionary(quarefen.wordbe.TDTextRange range)
        {
            if (range != null)
            {
                this.Model.removeTextAtRangeFromUserDictionary(range);
            }
        }

        public void ReplaceText(quarefen.wordbe.TDTextRange rangeToReplace, string newText, int language)
        {
            this.Model.getEditorView().replaceTextRange(rangeToReplace.getStartPosition(), rangeToReplace.getEndPosition(), (quarefen.wordbe.String)newText, language);
        }

        /// <summary>
        /// Raises the context menu visibility properties so bound menu items evaluate them again.
        /// </summary>
        public void UpdateContextMenuVisibility()
        {
            NotifyPropertyChanged("TableSelected");
            NotifyPropertyChanged("TableFirstLevelSelected");
            NotifyPropertyChanged("CanMergeTableCells");
            NotifyPropertyChanged("CanSplitTableCell");
            NotifyPropertyChanged("HyperlinkSelected");
            NotifyPropertyChanged("InsertHyperlinkVisibility");
            NotifyPropertyChanged("ShapeSelected");
            NotifyPropertyChanged("CanChangePicture");
        }

        public Visibility TableSelected
        {
            get { return IsTableSelected() ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Visible only for a table selection at nesting level 1, as stored by
        /// UpdateActiveTableRange.
        /// </summary>
        public Visibility TableFirstLevelSelected
        {
            get
            {
                if (!IsTableSelected() || TableSelectionVM.ActiveTableRangeAndLevel.Item2 != 1)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool CanMergeTableCells => this.Model?.getEditorView()?.canMergeTableCells() == true;

        public bool CanSplitTableCell => this.Model?.getEditorView()?.canSplitTableCell() == true;

        public Visibility HyperlinkSelected
        {
            get { return IsHyperlinkSelected() ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility InsertHyperlinkVisibility
        {
            get { return IsHyperlinkSelected() ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility ShapeSelected
        {
            get { return IsGraphicSelected() ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool CanChangePicture
        {
            get { return IsGraphicSelected() && this.Model.getEditorView().canChangePicture(); }
        }

        #endregion TextProperties

        #region ToSortThose

        /// <summary>
        /// Command used to zoom in the view
        /// </summary>
        /// <seealso cref="zoomIn"/>
        public ICommand ZoomInCommand
        {
            get
            {
                return new DelegateCommand((_) => this.zoomIn(null));
            }
        }

        /// <summary>
        /// Command used to zoom out the view
        /// </summary>
        /// <seealso cref="zoomOut"/>
        public ICommand ZoomOutCommand
        {
            get
            {
                return new DelegateCommand((_) => this.zoomOut(null));
            }
        }

        /// <summary>
        /// Rotates an arrow key by the caret rotation so arrows follow the text direction. With
        /// rotation 90, Up (0) becomes (0 + 4 - 1) % 4 = 3, Left; with -90, Up becomes (0 + 4 + 1)
        /// % 4 = 1, Right; rotation 0 leaves the key unchanged.
        /// </summary>
        private WordBasePresenterViewModel.ArrowKey TransformArrow(WordBasePresenterViewModel.ArrowKey key)
        {
            return (ArrowKey)(((int)key + 4 - (int)this.CursorViewModel.Rotation / 90) % 4);
        }

        /// <summary>
        /// Picks one of four tables: Ctrl moves by word or paragraph, Shift extends the selection,
        /// both together do both; the key's numeric value indexes the chosen table.
        /// </summary>
        private WordBasePresenterViewModel.KeyAction GetActionByKey(WordBasePresenterViewModel.ArrowKey idx, bool shift, bool ctrl)
        {
            KeyAction[] arrAction = {MoveUpByLine, MoveRightByChar, MoveDownByLine, MoveLeftByChar};
            KeyAction[] arrShiftAction = {SelectUpByLine, SelectRightByChar, SelectDownByLine, SelectLeftByChar};
            KeyAction[] arrCtrlAction = {MoveUpByParagraph, MoveRightByWord, MoveDownByParagraph, MoveLeftByWord};
            KeyAction[] arrShiftCtrlAction = {SelectUpByParagraph, SelectRightByWord, SelectDownByParagraph, SelectLeftByWord};

            var selection = ctrl ? shift ? arrShiftCtrlAction : arrCtrlAction : shift ? arrShiftAction : arrAction;
            var result = selection[(int)idx];

            return result;
        }

        public void InvokeArrow(ArrowKey arrowCode, bool shift, bool ctrl)
        {
            this.GetActionByKey(this.TransformArrow(arrowCode), shift, ctrl)();
        }

        /// <summary>
        /// Each move and select step calls the editor view with a final flag that is false for
        /// moves and true for the Select variants, then scrolls the result into view.
        /// </summary>
        public void MoveLeftByChar()
        {
            _model.getEditorView().moveCursorLeft(1, false);
            MakeSelectionVisible();
        }

        public void MoveRightByChar()
        {
            _model.getEditorView().moveCursorRight(1, false);
            MakeSelectionVisible();
        }

        public void MoveLeftByWord()
        {
            _model.getEditorView().moveCursorWordLeft(false);
            MakeSelectionVisible();
        }

        public void MoveRightByWord()
        {
            _model.getEditorView().moveCursorWordRight(false);
            MakeSelectionVisible();
        }

        public void MoveUpByLine()
        {
            _model.getEditorView().moveCursorLineUp(false);
            MakeSelectionVisible();
        }

        public void MoveDownByLine()
        {
            _model.getEditorView().moveCursorLineDown(false);
            MakeSelectionVisible();
        }

        public void MoveToLineStart()
        {
            _model.getEditorView().moveCursorToLineStart(false);
            MakeSelectionVisible();
        }

        public void MoveToLineEnd()
        {
            _model.getEditorView().moveCursorToLineEnd(false);
            MakeSelectionVisible();
        }

        /// <summary>
        /// Runs the move as a read command through callAsyncTask, scrolls to the top, then reveals
        /// the selection.
        /// </summary>
        public async Task MoveToTop(bool extendSelection)
        {
            await this._documentViewModel.callAsyncTask(() => { _model.getEditorView().moveCursorToDocumentStart(extendSelection); }, CommandTypeFlags.ReadCommand, "MakeSelectionAsynTask");
            ScrollToTop();
            this.MakeSelectionVisible();
        }

        public async Task MoveToBottom(bool extendSelection)
        {
            await this._documentViewModel.callAsyncTask(() => { _model.getEditorView().moveCursorToDocumentEnd(extendSelection); }, CommandTypeFlags.ReadCommand, "MakeSelectionAsynTask");
            ScrollToBottom();
            MakeSelectionVisible();
        }

        /// <summary>
        /// Synchronous variant without the async command wrapper.
        /// </summary>
        public void MoveToBottomSync(bool extendSelection)
        {
            _model.getEditorView().moveCursorToDocumentEnd(extendSelection);
            ScrollToBottom();
            MakeSelectionVisible();
        }

        private void ScrollToTop()
        {
            Point scroll = this.Scroll;
            scroll.Y = 0;
            this.Scroll = scroll;
        }

        /// <summary>
        /// Targets the whole height minus the viewport height; the Scroll setter clamps anything
        /// out of range.
        /// </summary>
        private void ScrollToBottom()
        {
            Point scroll = this.Scroll;
            scroll.Y = this.WholeHeight - this.ViewportHeight;
            this.Scroll = scroll;
        }

        /// <summary>
        /// When the engine cannot move by a full screen it returns false and the caret jumps to the
        /// document start or end instead. async void, so callers do not wait for it.
        /// </summary>
        private async void MoveCursorByScreen(bool directionDown, bool extendSelection)
        {
            if (directionDown)
            {
                if (!_model.moveCursorDownByScreen(extendSelection))
                {
                    await MoveToBottom(extendSelection);
                }
            }
            else
            {
                if (!_model.moveCursorUpByScreen(extendSelection))
                {
                    await MoveToTop(extendSelection);
                }
            }

            MakeSelectionVisible();
        }

        public void MoveDownByPage()
        {
            MoveCursorByScreen(true, false);
        }

        public void MoveUpByPage()
        {
            MoveCursorByScreen(false, false);
        }

        public void MoveDownByParagraph()
        {
            _model.getEditorView().moveCursorDownByParagraph(false);
            MakeSelectionVisible();
        }

        public void MoveUpByParagraph()
        {
            _model.getEditorView().moveCursorUpByParagraph(false);
            MakeSelectionVisible();
        }

        public void SelectLeftByChar()
        {
            _model.getEditorView().moveCursorLeft(1, true);
            MakeSelectionVisible();
        }

        public void SelectRightByChar()
        {
            _model.getEditorView().moveCursorRight(1, true);
            MakeSelectionVisible();
        }

        public void SelectLeftByWord()
        {
            _model.getEditorView().moveCursorWordLeft(true);
            MakeSelectionVisible();
        }

        public void SelectRightByWord()
        {
            _model.getEditorView().moveCursorWordRight(true);
            MakeSelectionVisible();
        }

        public void SelectUpByLine()
        {
            _model.getEditorView().moveCursorLineUp(true);
            MakeSelectionVisible();
        }

        public void SelectDownByLine()
        {
            _model.getEditorView().moveCursorLineDown(true);
            MakeSelectionVisible();
        }

        public async void SelectToDocumentStart()
        {
            await this.MoveToTop(true);
        }

        public async void SelectToDocumentEnd()
        {
            await this.MoveToBottom(true);
        }

        public void SelectToLineStart()
        {
            _model.getEditorView().moveCursorToLineStart(true);
            MakeSelectionVisible();
        }

        public void SelectToLineEnd()
        {
            _model.getEditorView().moveCursorToLineEnd(true);
            MakeSelectionVisible();
        }

        public void SelectDownByPage()
        {
            MoveCursorByScreen(true, true);
        }

        public void SelectUpByPage()
        {
            MoveCursorByScreen(false, true);
        }

        public void SelectDownByParagraph()
        {
            _model.getEditorView().moveCursorDownByParagraph(true);
            MakeSelectionVisible();
        }

        public void SelectUpByParagraph()
        {
            _model.getEditorView().moveCursorUpByParagraph(true);
            MakeSelectionVisible();
        }

        #region Mouse

        /// <summary>
        /// Starts a mouse gesture. Shift alone only ends sub-document editing. Otherwise a left
        /// click first tries to enter a sub-document; if that fails or the button is not left, the
        /// point is hit-tested and the click count sets the gesture: 1, 4, 7 place the caret or
        /// start a table border resize, 2, 5, 8 select words, 3, 6, 9 select paragraphs.
        /// </summary>
        public virtual void OnMouseBDown(System.Windows.Point mousePtIp, MouseButton changedButton, int mouseClickCount)
        {
            if (Keyboard.Modifiers != ModifierKeys.Shift)
            {
                this._touchSelectionViewModel.SelectingByTouch = false;
                System.Windows.Point pt = pixelsAndIPs.ipToPixels(mousePtIp);
                // SubDocumentSelected is assigned only for left clicks, because the right side of
                // || is skipped otherwise.
                if (changedButton != MouseButton.Left || !(MouseStatus.SubDocumentSelected = SelectSubDocument(pt.X, pt.Y, mouseClickCount)))
                {
                    this._cursorViewModel.TextEditor.RequestCompleteComposition();
                    this._cursorViewModel.SelectingByMouse = true;

                    MouseStatus.MouseDownCount = 0;
                    MouseStatus.MouseDownStartCursor = null;
                    MouseStatus.MouseDownPosition = pt;

                    var cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));

                    // A resize left over from an earlier gesture is closed with no movement.
                    if (IsEditingTableBorder)
                    {
                        EndTableResize(0);
                    }

                    if (mouseClickCount % 3 == 1) // 1, 4, 7
                    {
                        // Remembered so a drag that starts on an existing selection can become
                        // drag and drop in MouseMoveSelection.
                        MouseStatus.HasSelectionOnMouseDown = !(CursorViewModel.Selection.IsCursor());

                        if (changedButton == MouseButton.Left && CanEditTableBorders() && !IsEditingTableBorder && cursor.isTableBorderHit())
                        {
                            StartTableResize(cursor);
                        }

                        if (!IsEditingTableBorder) // do not overwrite if an old resize operation is running (ex: table border hit and then second click at end of paragraph)
                        {
                            MouseStatus.MouseDownStartCursor = cursor;
                        }
                    }
                    if (mouseClickCount % 3 == 2) // 2, 5, 8
                    {
                        MouseStatus.MouseDownCount = 2;
                        MouseStatus.MouseDownStartCursor = cursor;
                    }
                    else if (mouseClickCount % 3 == 0) // 3, 6, 9
                    {
                        MouseStatus.MouseDownCount = 3;
                        MouseStatus.MouseDownStartCursor = cursor;
                    }
                }
            }
            else
            {
                StopEditSubDocument(true);
            }
            // Set on every path, the Shift path included.
            MouseStatus.MouseDown = true;
            MouseStatus.MouseButton = changedButton;
        }

        /// <summary>
        /// Losing capture ends a table resize with zero delta and resets the arrow cursor unless
        /// the input came from a stylus, then clears click state.
        /// </summary>
        public virtual void OnLostMouseCapture(MouseEventArgs e)
        {
            if (IsEditingTableBorder)
            {
                EndTableResize(0);

                if (!MouseStatus.ConvertedFromStylus)
                {
                    ((MiraLor.MSApplication)System.Windows.Application.Current).MainWindow.Cursor = Cursors.Arrow;
                }
            }

            if (MouseStatus.MouseDown)
            {
                MouseStatus.ResetStatus();
            }
        }

        /// <summary>
        /// The base reports no comment balloon hit.
        /// </summary>
        public virtual bool SelectHitCommentBalloon(double viewX, double viewY, bool selectCommentBalloon = true)
        {
            return false;
        }

        public virtual quarefen.wordbe.CommentInfo getCommentInfoAtCursor(quarefen.wordbe.Cursor cursor)
        {
            return null;
        }

        public virtual Visibility VisibleComments { get; set; } = Visibility.Collapsed;

        public bool IsPageNumberAtCursor
        {
            get
            {
                return _isPageNumberAtCursor;
            }
            set
            {
                if (_isPageNumberAtCursor != value)
                {
                    _isPageNumberAtCursor = value;
                    NotifyPropertyChanged("IsPageNumberAtCursor");
                }
            }
        }

        /// <summary>
        /// Shows a resize cursor over a border that could be resized: right button released,
        /// editing allowed, no resize running. Horizontal borders get the vertical-move cursor;
        /// cursor files are loaded once into the static fields.
        /// </summary>
        private bool CheckOverTableBorder(quarefen.wordbe.Cursor cursor, ref Cursor newCursor)
        {
            var result = false;

            // right button might be down when hovering over table border if the user has Replace dialog open
            if (Mouse.RightButton == MouseButtonState.Released
                && CanEditTableBorders() && !IsEditingTableBorder && cursor.isTableBorderHit())
            {
                if (cursor.isTableBorderHitAndHorizontal())
                {
                    MiraLor.CursorUtils.EnsureCursor(ref CursorVerticalMoveBorder, "VerticalMoveBorder.cur");
                    newCursor = CursorVerticalMoveBorder;
                }
                else
                {
                    MiraLor.CursorUtils.EnsureCursor(ref CursorHorizontalMoveBorder, "HorizontalMoveBorder.cur");
                    newCursor = CursorHorizontalMoveBorder;
                }

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Internal links starting with #_ get a generic bookmark tooltip; other links show their
        /// URL. The hand cursor appears only while Ctrl alone is held.
        /// </summary>
        private bool CheckOverHyperlink(quarefen.wordbe.Cursor cursor, Rect symbolRect, ref string tooltipText, ref Rect tooltipRect, ref Cursor newCursor)
        {
            var hyperlinkCursor = GetHyperlinkCursor(cursor);
            if (_model.getEditorView().isHyperlinkAtCursor(hyperlinkCursor))
            {
                string url = _model.getEditorView().getLinkURLAtCursor(hyperlinkCursor);
                if (url.StartsWith("#_"))
                {
                    tooltipText = LocalizersRegistry.Localize("WordHiddenBookmarkTooltip");
                }
                else
                {
                    tooltipText = string.Format(LocalizersRegistry.Localize("WordHyperlinkTooltip"), url);
                }
                tooltipRect = symbolRect;

                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    newCursor = Cursors.Hand;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The tooltip holds three trimmed lines: author, date and comment text.
        /// </summary>
        private bool CheckOverCommentReference(quarefen.wordbe.Cursor cursor, Rect symbolRect, ref string tooltipText, ref Rect tooltipRect, ref Cursor newCursor)
        {
            quarefen.wordbe.CommentInfo commentInfo = getCommentInfoAtCursor(cursor);
            if (commentInfo != null)
            {
                tooltipText = commentInfo.getAuthorName().Trim() + " " + Environment.NewLine +
                    commentInfo.getDateTimeString().Trim() + Environment.NewLine +
                    commentInfo.getCommentText().Trim();
                tooltipRect = symbolRect;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Over a note's sub-document or on a note reference the note cursor is shown; only the
        /// first case gets a tooltip, and only when the note text is not empty after trimming.
        /// </summary>
        private bool CheckOverNoteReference(quarefen.wordbe.Cursor cursor, Rect symbolRect, ref string tooltipText, ref Rect tooltipRect, ref Cursor newCursor)
        {
            quarefen.wordbe.SubDocumentBaseInfo subDocBaseInfo = cursor.getHitSubDocumentInfo();
            if (subDocBaseInfo.isValidSubDocumentInfo() && subDocBaseInfo.isNoteSubDocInfo())
            {
                MiraLor.CursorUtils.EnsureCursor(ref CursorTextSelectNote, "TextSelectNote.cur");
                newCursor = CursorTextSelectNote;

                string noteText = _model.getSubDocumentPlainText(subDocBaseInfo);
                if (noteText != null)
                {
                    noteText = noteText.Trim();
                }
                if (!string.IsNullOrEmpty(noteText))
                {
                    tooltipText = noteText;
                    tooltipRect = symbolRect;
                }

                return true;
            }
            else if (cursor.getOnNoteReference())
            {
                MiraLor.CursorUtils.EnsureCursor(ref CursorTextSelectNote, "TextSelectNote.cur");
                newCursor = CursorTextSelectNote;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Twip values handed to the engine for inserting paragraph breaks and indentation, shared
        /// by the hover preview and the double-click insert in OnMouseBUpImpl.
        /// </summary>
        private static quarefen.wordbe.InsertParBreaksAndIndentParams insertParBreakAndIndentParam = new quarefen.wordbe.InsertParBreaksAndIndentParams(new Twips(240), new Twips(720));
        /// <summary>
        /// Asks the engine which paragraph-break insertion would happen at the point and shows the
        /// matching I-beam cursor; false when text cannot be edited or no insertion applies.
        /// </summary>
        private bool checkAutoInsertParagraphsAndIndentation(double x, double y, quarefen.wordbe.Cursor hitCursor, ref Cursor newCursor)
        {
            if (!CanEditTextProperties)
            {
                return false;
            }

            switch (_model.insertIndentStateFromViewPointAndHitCursor(x, y, hitCursor, insertParBreakAndIndentParam))
            {
                case quarefen.wordbe.AutoIndentState.leftFirstLineIndent:
                    newCursor = MiraLor.CursorUtils.EnsureCursor(ref IBeamLeftFirstLineIndentCursor, "IBeamNewParagraphLeftIndented.cur");
                    return true;

                case quarefen.wordbe.AutoIndentState.center:
                    newCursor = MiraLor.CursorUtils.EnsureCursor(ref IBeamCenterCursor, "IBeamNewParagraphCenter.cur");
                    return true;

                case quarefen.wordbe.AutoIndentState.right:
                    newCursor = MiraLor.CursorUtils.EnsureCursor(ref IBeamRightCursor, "IBeamNewParagraphRight.cur");
                    return true;

                case quarefen.wordbe.AutoIndentState.leftTab:
                    newCursor = MiraLor.CursorUtils.EnsureCursor(ref IBeamLeftCursor, "IBeamNewParagraphLeft.cur");
                    return true;

                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Loaded lazily by EnsureCursor and shared by all presenters.
        /// </summary>
        private static Cursor CursorVerticalMoveBorder = null;
        private static Cursor CursorHorizontalMoveBorder = null;
        private static Cursor CursorTextSelectNote = null;
        private static Cursor IBeamLeftFirstLineIndentCursor = null;
        private static Cursor IBeamCenterCursor = null;
        private static Cursor IBeamRightCursor = null;
        private static Cursor IBeamLeftCursor = null;

        /// <summary>
        /// During a press, converts the point to pixels and extends the selection; ignored while
        /// commands cannot run.
        /// </summary>
        private void HandleMouseMove(Point mousePtIp, object sender)
        {
            if (!DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                return;
            }

            Point ptWhole = pixelsAndIPs.ipToPixels(mousePtIp);
            MouseMoveSelection(ptWhole, false, sender);
        }

        /// <summary>
        /// A pending mouse selection command, such as the paste format command, supplies the
        /// cursor.
        /// </summary>
        protected bool HandleMouseSelectionCommandCursor(ref Cursor newCursor)
        {
            if (DocumentViewModel?.MouseSelectionCommand != null)
            {
                newCursor = DocumentViewModel.MouseSelectionCommand.GetCursor();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Hover checks in order, stopping at the first match: selection command cursor, shape
        /// cursor, table border, comment balloon, paragraph insertion preview, then hyperlink,
        /// comment and note tooltips. Print preview and blocked commands skip everything.
        /// </summary>
        private void HandleMouseHover(Point mousePtIp, ref string tooltipText, ref Rect tooltipRect, ref Cursor newCursor)
        {
            if (this.InPrintPreviewMode)
            {
                return;
            }

            if (!DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                return;
            }

            if (HandleMouseSelectionCommandCursor(ref newCursor))
            {
                return;
            }

            Point ptWhole = mousePtIp;
            Point ptWholePixels = pixelsAndIPs.ipToPixels(ptWhole);

            var cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(ptWholePixels), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));

            if (!cursor.isValid())
            {
                return;
            }

            var hitGraphicShape = cursor.getHitGraphicId() >= 0;
            if (hitGraphicShape)
            {
                // Without Ctrl, shapes in the main text, or any shape while a header or footer is
                // edited, show an I-beam over their text and a move cursor elsewhere.
                if (!Keyboard.IsKeyDown(Key.LeftCtrl) && !Keyboard.IsKeyDown(Key.RightCtrl))
                {
                    // Check whether we are in web editor -> use alternate cursor
                    if ((int)cursor.getHitGraphicArea() == (int)quarefen.wordbe.HitGraphicArea.MAIN_TEXT_AREA || this.IsEditingHeaderFooter())
                    {
                        newCursor = cursor.isHitInGraphicTextBounds() ? Cursors.IBeam : Cursors.SizeAll;
                    }
                }
            }
            if (CheckOverTableBorder(cursor, ref newCursor))
            {
                return;
            }

            if (SelectHitCommentBalloon(ptWholePixels.X, ptWholePixels.Y, false))
            {
                return;
            }

            if (!hitGraphicShape && !IsEditingHeaderFooter() && checkAutoInsertParagraphsAndIndentation(ptWholePixels.X, ptWholePixels.Y, cursor, ref newCursor))
            {
                return;
            }

            // The hover rect starts in whole-view coordinates and is shifted into viewport
            // coordinates.
            Rect symbolRect = hitGraphicShape ? GetGraphicRectInWholeView(cursor) : GetSymbolRectInWholeView(cursor);
            symbolRect.Offset(new Vector(-Viewport.TopLeft.X, -Viewport.TopLeft.Y));

            if (!hitGraphicShape) //   enlarge rect around symbol for easy mouse hover
            {
                // The symbol's corner is hit-tested again, and hover stops when it is not a valid
                // position.
                var symbolPointIp = pixelsAndIPs.ipToPixels(symbolRect.TopLeft);
                var hitCursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(symbolPointIp), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
                if (!hitCursor.isValid())
                {
                    return;
                }

                var hitGraphicId = hitCursor.getHitGraphicId();
                // Widened by half its height on each side and by 2 vertically, so a rect 16 high
                // grows by 8 to the left and right.
                var extraSideBearing = symbolRect.Height / 2;
                symbolRect.Inflate(extraSideBearing, 2);
            }

            // Outside the widened rect there is no tooltip and no special cursor.
            if (!symbolRect.Contains(ptWhole))
            {
                return;
            }

            if (!hitGraphicShape && cursor.isHitInTextBox())
            {
                newCursor = Cursors.IBeam;
            }

            var newTooltipRect = symbolRect;
            if (hitGraphicShape)
            {
                // disable tooltips for shapes
                newTooltipRect = new Rect(ptWhole.X, ptWhole.Y, 1, 1);
            }


            // Hyperlink and comment tooltips use the adjusted rect, which for shapes is a 1 by 1
            // rect at the pointer.
            if (CheckOverHyperlink(cursor, newTooltipRect, ref tooltipText, ref tooltipRect, ref newCursor))
            {
                if (!string.IsNullOrEmpty(tooltipText))
                {
                    tooltipRect = newTooltipRect;
                }
                return;
            }

            if (CheckOverCommentReference(cursor, symbolRect, ref tooltipText, ref tooltipRect, ref newCursor))
            {
                if (!string.IsNullOrEmpty(tooltipText))
                {
                    tooltipRect = newTooltipRect;
                }
                return;
            }

            CheckOverNoteReference(cursor, symbolRect, ref tooltipText, ref tooltipRect, ref newCursor);
        }

        /// <summary>
        /// Decides the pointer cursor and tooltip on every move. After a sub-document click outside
        /// header or footer editing, the arrow stays. A press that is not a table resize extends
        /// the selection with an I-beam; otherwise the hover checks run. The cursor is applied only
        /// for FrameworkElement senders and non-stylus input, and tooltips are cleared while
        /// ShowTooltip is off.
        /// </summary>
        public virtual void OnMouseMove(System.Windows.Point mousePtIp, object sender)
        {
            if (!this._documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                return;
            }

            string tooltipText = String.Empty;
            Rect tooltipRect = Rect.Empty;
            Cursor newCursor = Cursors.Arrow;

            if (MouseStatus.SubDocumentSelected && !this.IsEditingHeaderFooter())
            {
                if (MouseStatus.MouseDown == false)
                {
                    newCursor = Cursors.Arrow;
                }
            }
            else
            {
                if (MouseStatus.MouseDown && !IsEditingTableBorder && !IsEditingHeaderFooter())
                {
                    HandleMouseMove(mousePtIp, sender);
                    if (!HandleMouseSelectionCommandCursor(ref newCursor))
                    {
                        newCursor = Cursors.IBeam;
                    }
                }
                else
                {
                    HandleMouseHover(mousePtIp, ref tooltipText, ref tooltipRect, ref newCursor);
                }
            }


            if (sender is FrameworkElement && !MouseStatus.ConvertedFromStylus)
            {
                this.MouseCursor = newCursor;
            }

            if (ShowTooltip)
            {
                TooltipText = tooltipText;
                TooltipRect = tooltipRect;
            }
            else
            {
                TooltipText = String.Empty;
                TooltipRect = Rect.Empty;
            }
        }

        /// <summary>
        /// Invalid infos are disposed here and reported as null.
        /// </summary>
        internal quarefen.wordbe.SubDocumentInfo GetSubDocumentInfoFromViewPoint(double x, double y)
        {
            quarefen.wordbe.SubDocumentInfo subDocInfo = _model.getSubDocumentInfoFromViewPoint(x, y);
            if (subDocInfo != null)
            {
                if (subDocInfo.isValidSubDocumentInfo())
                {
                    return subDocInfo;
                }

                subDocInfo.Dispose();
            }

            return null;
        }

        /// <summary>
        /// Nothing is selectable in print preview. A point over a sub-document starts editing only
        /// when both CanStartEditSubDocumentByXAndY and StartEditSubDocument agree; elsewhere a
        /// comment balloon may be hit.
        /// </summary>
        private bool SelectSubDocument(double x, double y, int clickCount)
        {
            if (InPrintPreviewMode)
            {
                return false;
            }

            quarefen.wordbe.SubDocumentInfo subDocInfo = GetSubDocumentInfoFromViewPoint(x, y);
            if (subDocInfo != null)
            {
                return CanStartEditSubDocumentByXAndY(subDocInfo, x, y, clickCount) && StartEditSubDocument(subDocInfo, x, y, clickCount);
            }
            else
            {
                return SelectHitCommentBalloon(x, y);
            }
        }

        protected virtual bool CanStartEditSubDocumentByXAndY(quarefen.wordbe.SubDocumentInfo subDocInfo, double x, double y, int clickCount)
        {
            return true;
        }

        /// <summary>
        /// The base never starts a sub-document; subclasses override.
        /// </summary>
        protected virtual bool StartEditSubDocument(quarefen.wordbe.SubDocumentInfo subDocInfo, double x, double y, int clickCount)
        {
            if (InPrintPreviewMode)
            {
                return false;
            }

            return false;
        }

        internal virtual bool StartEditSubDocument(quarefen.wordbe.SubDocumentBaseInfo subDocBaseInfo)
        {
            return false;
        }

        public virtual void OnMouseClickSequenceFinished()
        {
            MouseStatus.ResetStatus();
        }

        public virtual void OnMousePreviewBUp(Point mousePtIp, MouseButton changeButton, object sender)
        {
        }

        /// <summary>
        /// Wraps OnMouseBUpImpl to keep crop mode: if crop was on for a graphic and the click ends
        /// on that same graphic while crop has been turned off, crop is toggled back on.
        /// </summary>
        public virtual bool OnMouseBUp(Point mousePtIp, MouseButton changedButton, object sender)
        {
            int? selectedGraphicIdBeforeMouseUp = null;
            if (SelectedGraphic?.ShapeEditorViewModel?.IsCrop == true)
            {
                selectedGraphicIdBeforeMouseUp = SelectedGraphic?.GraphicId;
            }

            (bool didSelectSomething, quarefen.wordbe.Cursor cursor) = OnMouseBUpImpl(mousePtIp, changedButton, sender);

            if (cursor != null && selectedGraphicIdBeforeMouseUp.HasValue && selectedGraphicIdBeforeMouseUp.Value == cursor.getHitGraphicId())
            {
                if (SelectedGraphic?.ShapeEditorViewModel?.IsCrop == false)
                {
                    SelectedGraphic?.ShapeEditorViewModel?.ToggleCrop();
                }
            }

            return didSelectSomething;
        }

        /// <summary>
        /// Ends a gesture and returns whether something was selected plus the final cursor. A table
        /// resize ends with zero delta; no pending press or a sub-document click returns false.
        /// Otherwise sub-document editing stops and the selection is finished, then double clicks
        /// handle notes or paragraph insertion and single clicks may open Ctrl-clicked links,
        /// select graphics or run a mouse selection command.
        /// </summary>
        private (bool, quarefen.wordbe.Cursor) OnMouseBUpImpl(Point mousePtIp, MouseButton changedButton, object sender)
        {
            if (IsEditingTableBorder)
            {
                EndTableResize(0);
                return (true, null);
            }

            if (!MouseStatus.MouseDown)
            {
                return (false, null);
            }

            if (MouseStatus.SubDocumentSelected)
            {
                MouseStatus.ResetStatus();
                return (false, null);
            }

            StopEditSubDocument(false);

            if (!DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                return (false, null);
            }

            Point ptWhole = mousePtIp;
            Point pt = pixelsAndIPs.ipToPixels(ptWhole);
            quarefen.wordbe.Cursor cursor = MouseMoveSelection(pt, true, sender);
            bool didSelectSomething = false;

            // Insert paragraph breaks and indentation
            if (MouseStatus.MouseDownCount == 2 && cursor != null && cursor.getTextPos() == MouseStatus.MouseDownStartCursor.getTextPos())
            {
                // A double click that did not move: a note sub-document is opened for editing
                // after the selection collapses to its start.
                quarefen.wordbe.SubDocumentBaseInfo subDocBaseInfo = cursor.getHitSubDocumentInfo();
                if (subDocBaseInfo.isValidSubDocumentInfo() && subDocBaseInfo.isNoteSubDocInfo())
                {
                    quarefen.wordbe.EditorView editorView = this.Model.getEditorView();
                    int startPos = editorView.getSelection().getStartPosition();
                    editorView.goTo(startPos, startPos, false);
                    didSelectSomething = StartEditSubDocument(subDocBaseInfo);
                }

                if (!didSelectSomething && DocumentViewModel.SubTextViewModel != null && cursor.getOnNoteReference())
                {
                    // end editing sub view and start editing main view
                    quarefen.wordbe.SubDocumentInfo noteSubDocInfo = DocumentViewModel.MainTextViewModel.GetSubDocumentInfo();
                    if (noteSubDocInfo.isValidSubDocumentInfo() && noteSubDocInfo.isNoteSubDocInfo())
                    {
                        // returns back to main doc
                        DocumentViewModel.MainTextViewModel.StopEditSubDocument(true);

                        // doing StopEditSubDocument would return back to the subdoc
                        // and doing a direct GoTo in the MainTextViewModel will move
                        // the cursor in the main doc
                        DocumentViewModel.MainTextViewModel.GoTo(noteSubDocInfo.getTextOffset());

                        didSelectSomething = true;
                    }
                }

                if (!didSelectSomething)
                {
                    if (DocumentViewModel?.MouseSelectionCommand == null && CanEditTextProperties)
                    {
                        // Runs only without a pending mouse selection command and when text is
                        // editable.
                        _model.insertParBreaksAndIndentationOnViewPointAndHitCursor(pt.X, pt.Y, cursor, insertParBreakAndIndentParam);
                    }
                }
            }

            MouseStatus.MouseDown = false;
            this._cursorViewModel.SelectingByMouse = false;

            if (!this.InPrintPreviewMode && !didSelectSomething)
            {
                bool editGraphicPerformed = false;

                // Graphics and links are handled only for a click that left no range selected.
                if (_model.getSelection().isEmpty() && cursor != null)
                {
                    bool hasImage = cursor.getHitGraphicId() >= 0;
                    if (Keyboard.Modifiers == ModifierKeys.Control && changedButton == MouseButton.Left)
                    {
                        quarefen.wordbe.Cursor hyperlinkCursor = GetHyperlinkCursor(cursor);
                        if (_model.getEditorView().isHyperlinkAtCursor(hyperlinkCursor))
                        {
                            // For a graphic hit the hyperlink cursor is passed so the link is read
                            // at that cursor; hasImage is then cleared so the graphic is not also
                            // selected.
                            OpenHyperlink(hasImage ? hyperlinkCursor : null);
                            hasImage = false;
                        }
                    }

                    if (EditGraphicWhenMouseSelectionCommand(ptWhole, cursor, changedButton, hasImage))
                    {
                        didSelectSomething = true;
                        editGraphicPerformed = true;
                    }
                }

                // The mouse selection command runs unless a graphic edit started and the command
                // declines to run on graphic selection.
                if (!editGraphicPerformed || (editGraphicPerformed && (DocumentViewModel?.MouseSelectionCommand == null || DocumentViewModel.MouseSelectionCommand.ShouldExecCommandOnGraphicSelect)))
                {
                    didSelectSomething |= handleMouseSelectionCommand(cursor);
                }
            }

            // A hit inside a text box also counts as a selection.
            didSelectSomething |= (cursor != null && cursor.isHitInTextBox());
            return (didSelectSomething, cursor);
        }

        /// <summary>
        /// Starts graphic editing for a graphic hit when the command allows graphic selection and
        /// CanEditGraphic agrees. A command that does not run on graphic selection sends the click
        /// into the shape's text instead.
        /// </summary>
        protected bool EditGraphicWhenMouseSelectionCommand(Point ptInIp, quarefen.wordbe.Cursor cursor, MouseButton changedButton, bool hasImage)
        {
            if ((DocumentViewModel?.MouseSelectionCommand == null ||
                    DocumentViewModel.MouseSelectionCommand.CanSelectGraphic)
                && CanEditGraphic(cursor)
                && hasImage)
            {
                StopEditSubDocument(false);

                StartEditGraphic(cursor, ptInIp, changedButton);

                if (DocumentViewModel?.MouseSelectionCommand != null &&
                    !DocumentViewModel.MouseSelectionCommand.ShouldExecCommandOnGraphicSelect)
                {
                    StartEditTextOfShape();
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs the pending mouse selection command, passing the cursor to paste format commands.
        /// Returns true only when the command cleared itself afterwards.
        /// </summary>
        protected bool handleMouseSelectionCommand(quarefen.wordbe.Cursor cursor)
        {
            if (DocumentViewModel?.MouseSelectionCommand != null)
            {
                if (DocumentViewModel?.MouseSelectionCommand is PasteFormatMouseSelectionCommand)
                {
                    DocumentViewModel.MouseSelectionCommand.Parameter = cursor;
                }

                DocumentViewModel.MouseSelectionCommand.ExecuteCommand();

                return DocumentViewModel?.MouseSelectionCommand == null;
            }

            return false;
        }

        /// <summary>
        /// A right click keeps an existing selection when it lands inside it; otherwise it acts as
        /// a right-button press that moves the caret.
        /// </summary>
        public virtual void OnMouseRBDown(System.Windows.Point mousePtIp, int clickCount)
        {
            Point pt = pixelsAndIPs.ipToPixels(mousePtIp);

            if (!SelectSubDocument(pt.X, pt.Y, clickCount))
            {
                if (!CursorViewModel.Selection.IsCursor())
                {
                    var cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
                    int clickPos = AbsoluteToVisibleTextPosition(cursor.getTextPos());
                    if (clickPos < CursorViewModel.Selection.Start
                        || clickPos > CursorViewModel.Selection.End)
                    {
                        // collapse & move to cursor
                        OnMouseBDown(mousePtIp, MouseButton.Right, clickCount);
                    } // else do nothing as the click was in the selection and we want to keep it
                }
                else
                {
                    // Set the cursor at the right place
                    OnMouseBDown(mousePtIp, MouseButton.Right, clickCount);
                }
            }
        }

        public virtual bool OnMouseRBUp(Point mousePtIp, object sender)
        {
            return OnMouseBUp(mousePtIp, MouseButton.Right, sender);
        }

        /// <summary>
        /// Extends the selection for the current gesture. Double-click gestures select whole words
        /// unless either end is on a main-text graphic; triple-click gestures select paragraphs.
        /// Single-click gestures place the caret at the press point on the first move or on
        /// release, then follow the pointer; a drag over 6 pixels that starts on a selection starts
        /// drag and drop. Returns the hit cursor or null.
        /// </summary>
        private quarefen.wordbe.Cursor MouseMoveSelection(Point pt, bool setStartCursor, object sender)
        {
            quarefen.wordbe.Cursor cursor;
            // here we should also handle shift 
            if (MouseStatus.MouseDownCount == 2)
            {
                cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
                if (!cursor.IsHittingMainTextGraphic() && !MouseStatus.MouseDownStartCursor.IsHittingMainTextGraphic())
                {
                    _model.getEditorView().selectWords(MouseStatus.MouseDownStartCursor, cursor);
                }
            }
            else if (MouseStatus.MouseDownCount == 3)
            {
                cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips));
                _model.getEditorView().selectParagraphs(MouseStatus.MouseDownStartCursor, cursor);
            }
            else
            {
                cursor = null;
                var realMouseDownPos = MouseStatus.MouseDownPosition;
                if (realMouseDownPos != null)
                {
                    Point realMouseDownPosition = (Point)realMouseDownPos;
                    // After 6 pixels of movement the press point is checked against the selection
                    // again, so a drag starting outside it selects text instead.
                    if (!setStartCursor && MouseStatus.HasSelectionOnMouseDown)
                    {
                        if (System.Math.Abs(pt.X - realMouseDownPosition.X) > 6 ||
                            System.Math.Abs(pt.Y - realMouseDownPosition.Y) > 6)
                        {
                            MouseStatus.HasSelectionOnMouseDown = ClickedOnSelection(realMouseDownPosition);
                        }
                    }

                    if (!setStartCursor && MouseStatus.HasSelectionOnMouseDown)
                    {
                        if (System.Math.Abs(pt.X - realMouseDownPosition.X) > 6 ||
                            System.Math.Abs(pt.Y - realMouseDownPosition.Y) > 6)
                        {
                            StartDragDrop(sender);
                            return null;
                        }
                    }
                    else
                    {
                        // Any movement beyond 0.1 pixel counts as a drag for placing the start.
                        bool downPosChanged = (System.Math.Abs(pt.X - realMouseDownPosition.X) > 0.1 ||
                            System.Math.Abs(pt.Y - realMouseDownPosition.Y) > 0.1);

                        if (setStartCursor || (!setStartCursor && downPosChanged))
                        {
                            // Left-button gestures first undo the engine's last paragraph break
                            // and indentation insertion.
                            if (MouseStatus.MouseButton == MouseButton.Left)
                            {
                                _model.undoLastInsertParBreaksAndIndentation();
                            }

                            cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(realMouseDownPosition), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
                            // Stylus input snaps the caret to the nearer end of the hit word: in a
                            // word spanning 10..16, position 12 goes to 10, 13 to 10 and 14 to 16.
                            if (!MouseStatus.ConvertedFromStylus)
                            {
                                _model.setSelection(cursor, false);
                            }
                            else
                            {
                                quarefen.wordbe.TDTextRange wordRange = _model.getEditorView().getWordAtCursor(cursor, new quarefen.wordbe.GetWordAtCursorParams());
                                int textPosition = cursor.getTextPos();
                                if (wordRange.getStartPosition() <= textPosition && textPosition <= wordRange.getEndPosition())
                                {
                                    if (textPosition - wordRange.getStartPosition() <= wordRange.getEndPosition() - textPosition)
                                    {
                                        _model.getEditorView().setSelection(
                                            _model.getEditorView().getCursorFromTextPosition(wordRange.getStartPosition(), 0));
                                    }
                                    else
                                    {
                                        _model.getEditorView().setSelection(
                                            _model.getEditorView().getCursorFromTextPosition(wordRange.getEndPosition(), 0));
                                    }
                                }
                            }
                            // Clearing the press position marks the start as placed, so later
                            // moves follow the pointer.
                            MouseStatus.MouseDownPosition = null;
                            MouseStatus.MouseDownStartCursor = cursor;
                        }
                    }
                }

                if (!setStartCursor && MouseStatus.MouseDownPosition == null)
                {
                    cursor = _model.moveCursorToViewPoint(pt.X, pt.Y, true);
                }
            }

            return cursor;
        }

        /// <summary>
        /// True when the press point, in visible positions, lies within the current selection, ends
        /// included.
        /// </summary>
        private bool ClickedOnSelection(Point mousePos)
        {
            var cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(mousePos), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips));
            int clickTextPos = AbsoluteToVisibleTextPosition(cursor.getTextPos());

            if (this.CursorViewModel.Selection.Start <= clickTextPos && clickTextPos <= this.CursorViewModel.Selection.End)
            {
                return true;
            }

            return false;
        }

        internal quarefen.wordbe.Cursor GetCursorShapeEditorPosition(Point positionRelativeToEditor)
        {
            positionRelativeToEditor = pixelsAndIPs.ipToPixels(positionRelativeToEditor);
            return _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(positionRelativeToEditor), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
        }

        /// <summary>
        /// Begins a WPF drag of the selection, but not from sub-documents or read-only documents.
        /// The engine copies into the data object; a Move result without Copy means the text went
        /// elsewhere, so the source selection is deleted. Exceptions from the drag are swallowed
        /// and the drag state is reset.
        /// </summary>
        public void StartDragDrop(object sender)
        {
            if ((DocumentViewModel.SubTextViewModel != null) || (!DocumentViewModel.EditFunctionsEnabled))
            {
                return;
            }

            this._cursorViewModel.SelectingByMouse = false;

            MouseStatus.ResetStatus();

            using (WindowsDragDropDataObject ddObj = new WindowsDragDropDataObject())
            {
                MouseStatus.DragDropSource = true;

                // required since the overlay is deactivated
                // when the drag and drop operation is initiated 
                MouseStatus.DragDropSourceSelection = _model.getSelection();

                _model.copy(ddObj);

                DependencyObject dragSource = sender as DependencyObject;
                DragDropEffects effect = DragDropEffects.None;
                if (dragSource != null && ddObj.DataObjectData != null)
                {
                    try
                    {
                        effect = System.Windows.DragDrop.DoDragDrop(dragSource, ddObj.DataObjectData, DragDropEffects.Move | DragDropEffects.Copy);

                        if (effect.HasFlag(DragDropEffects.Move) &&
                            !effect.HasFlag(DragDropEffects.Copy))
                        {
                            DoDragDropMoveOutsideWord();
                        }
                    }
                    catch (Exception)
                    {
                        // nothing to do about the exception; the source word doc will not have selection
                    }
                }

                ddObj.clearItem();
                MouseStatus.ResetDragStatus();
            }
        }

        /// <summary>
        /// Drop inside this document at the caret. When the caret lies within the dragged
        /// selection, returns false and the source selection is not restored; otherwise the source
        /// selection is restored and true is returned. Data is dropped in both cases when present.
        /// </summary>
        public bool DoDragDropMoveInsideWord(System.Windows.DataObject data)
        {
            bool copyText = true;

            // check if the target is inside the selection and avoid moving

            int targetPosition = _model.getEditorView().getStaticCursor().getTextPos();
            quarefen.wordbe.Selection selection = MouseStatus.DragDropSourceSelection;
            if (MouseStatus.DragDropSource && selection != null)
            {
                bool targetIsInsideSelection = (targetPosition).IsBetween(selection.getStartPosition(), selection.getEndPosition());
                copyText = !targetIsInsideSelection;
                if (!targetIsInsideSelection)
                {
                    SetSelectionIfNotEmpty(selection);
                }

                MouseStatus.ResetDragStatus();
            }

            if (data != null)
            {
                _model.dropToPosition(new WindowsDragDropDataObject(data),
                    0, new quarefen.wordbe.PasteType(quarefen.wordbe.PasteFormatType.DefaultPasteFormatType, quarefen.wordbe.PasteListType.DefaultPasteListType, quarefen.wordbe.PasteTableType.DefaultPasteTableType), targetPosition);
            }

            return copyText;
        }

        /// <summary>
        /// After a move to another application, restores the dragged selection and deletes it;
        /// always returns true.
        /// </summary>
        public bool DoDragDropMoveOutsideWord()
        {
            quarefen.wordbe.Selection selection = MouseStatus.DragDropSourceSelection;

            if (MouseStatus.DragDropSource && selection != null)
            {
                SetSelectionIfNotEmpty(selection);
                _model.getEditorView().deleteRight();

                MouseStatus.ResetDragStatus();
            }

            return true;
        }

        private void SetSelectionIfNotEmpty(quarefen.wordbe.Selection selection)
        {
            if (!selection.isEmpty())
            {
                _model.getEditorView().setSelection(selection);
            }
        }

        /// <summary>
        /// True while an internal drag hovers inside its own source selection, ends included.
        /// </summary>
        public bool IsMouseTargetInsideSourceSelection()
        {
            bool copyText = false;

            if (MouseStatus.DragDropSource && MouseStatus.DragDropSourceSelection != null)
            {
                // check if the target is inside the selection and avoid moving
                int targetPosition = _model.getEditorView().getMovingCursor().getTextPos();
                int selStart = MouseStatus.DragDropSourceSelection.getStartPosition();
                int selEnd = MouseStatus.DragDropSourceSelection.getEndPosition();

                if (targetPosition >= selStart && targetPosition <= selEnd)
                {
                    copyText = true;
                }
            }

            return copyText;
        }

        public quarefen.wordbe.Cursor MouseDragCursor(System.Windows.Point pt)
        {
            pt = pixelsAndIPs.ipToPixels(pt);
            return _model.moveCursorToViewPoint(pt.X, pt.Y, false);
        }
        #endregion Mouse

        #region Track Changes
        /// <summary>
        /// Created on first read against the current editor view; closeDocument drops it.
        /// </summary>
        public WordTrackChangesViewModel WordTrackChanges
        {
            get
            {
                if (this._wordTrackChanges == null)
                {
                    this._wordTrackChanges = new WordTrackChangesViewModel(Model.getEditorView(), this);
                }

                return this._wordTrackChanges;
            }
        }

        #endregion Track Changes

        #region Highlight

        public ICommand HighlightCommand
        {
            get
            {
                return this._highlightCommand
                    ?? (this._highlightCommand = new DelegateCommand(arg => SetHighlight(arg, false)));
            }
        }

        public ICommand HighlightDropDownCommand
        {
            get
            {
                return this._highlightDropDownCommand
                    ?? (this._highlightDropDownCommand = new DelegateCommand(arg => SetHighlight(arg, true)));
            }
        }

        private void SetHighlight(object colorArg, bool dropdownCommand)
        {
            DocumentViewModel.SetHighlight(colorArg, dropdownCommand);
        }

        #endregion Highlight

        /// <summary>
        /// Pending background update; null when none is queued.
        /// </summary>
        private IDispatcherOperation _updatePropertiesOp;

        /// <summary>
        /// Coalesces property panel refreshes so only one background dispatcher operation is queued
        /// at a time. The field is cleared before the work runs, so the work itself can queue
        /// another.
        /// </summary>
        protected virtual void UpdatePropertiesViewModelsAsync()
        {
            if (this._updatePropertiesOp == null)
            {
                _updatePropertiesOp = _dispatcher.BeginInvoke(DispatcherPriority.Background,
                    () =>
                    {
                        _updatePropertiesOp = null;
                        UpdatePropertiesViewModelsImpl();
                    });
            }
        }

        /// <summary>
        /// Refreshes paragraph, alignment, section, style, page background, borders, table cell
        /// margins, track changes, language and theme colors. If commands are blocked or there is
        /// no main text view model, it queues itself for another background pass.
        /// </summary>
        protected void UpdatePropertiesViewModelsImpl()
        {
            if (this.DocumentViewModel.CanExecuteAnyCommand &&
                this.DocumentViewModel.MainTextViewModel != null)
            {
                if (CurrentParagraphProperties == null)
                {
                    var props = new WordApp.DocProperties.ParagraphPropertiesViewModel(this._documentViewModel, _model.getEditorView(), false);
                    props.Update();
                    CurrentParagraphProperties = props;
                }
                else
                {
                    CurrentParagraphProperties.Update();
                }

                // Alignment
                if (this.CurrentAlignmentViewModel == null)
                {
                    this.CurrentAlignmentViewModel = new WordApp.DocProperties.AlignmentViewModel(this._documentViewModel, _model.getEditorView(), false);
                }

                this.CurrentAlignmentViewModel.Update();
                UpdateSectionPropertiesInfo();
                this.DocumentViewModel.UpdateCurrentStyle(CurrentParagraphProperties, CurrentFontProperties);

                this.DocumentViewModel.UpdatePageBackgroundFromModel(true);
                this.PageBordersVM?.Update();
                NotifyPropertyChanged("TextDirection");
                NotifyPropertyChanged("HasTableSelected");
                NotifyPropertyChanged("CanChangeTextDirection");
                NotifyPropertyChanged("CanMakeSelectedTableInline");
                UpdateCurrentTableCell();

                if (this.WordTrackChanges != null)
                {
                    this.WordTrackChanges.ManagerTrackChanges.onCursorOrSelectionChanged();
                }


                // Update language
                UpdateCurrentLanguage();

                // Update colors from theme
                UpdateColors();

                if (this.HasTableSelected)
                    this.DocumentViewModel.TableStylesVM?.Update(this);
            }
            else
            {
                UpdatePropertiesViewModelsAsync();
            }
        }

        /// <summary>
        /// Reads the caret or selection from the engine into the view models. A non-empty range
        /// clears TheCursor and updates caret and handle rects; a collapsed caret sets TheCursor
        /// and checks for a nearby page number. Font properties and the selected graphic are
        /// refreshed either way; the heavier panels are queued only for a valid selection. With no
        /// model everything is reset.
        /// </summary>
        public virtual void UpdateCursorFromModel()
        {
            if (!this.DocumentViewModel.CanExecuteAnyCommand)
            {
                return;
            }

            if (_model != null)
            {
                bool updateProperties = false;

                quarefen.wordbe.Selection selection = _model.getSelection();
                if (selection.isValid() && !selection.isEmpty())
                {
                    TheCursor = null;
                    UpdateSelection(true);
                    _currentSelection = new MiraLor.Input.TextSelection(AbsoluteToVisibleTextPosition(selection.getStartPosition()), AbsoluteToVisibleTextPosition(selection.getEndPosition()));
                    _cursorViewModel.Selection = _currentSelection;
                    UpdateCursorRectForCursor(selection.getStartCursor());
                    UpdateCursorRectsFromModel();

                    IsPageNumberAtCursor = false;

                    updateProperties = true;
                }
                else
                {
                    quarefen.wordbe.Cursor cursor = _model.getCursor();
                    if (cursor.isValid())
                    {
                        TheCursor = cursor;
                        UpdateSelection(true);
                        _currentSelection = new MiraLor.Input.TextSelection(AbsoluteToVisibleTextPosition(cursor.getTextPos()));
                        _cursorViewModel.Selection = _currentSelection;
                        UpdateCursorRectForCursor(cursor);
                        UpdateStaticCursorRectForCursor(cursor, true);
                        UpdateMovingCursorRectForCursor(cursor, true);

                        IsPageNumberAtCursor = _model.getEditorView().isCursorNearPageNumber(cursor);

                        updateProperties = true;
                    }
                }

                UpdateSelectedGraphic();

                if (CurrentFontProperties == null)
                {
                    var spanProps = _model.getEditorView().createSpanPropertiesEditor(false, true);
                    var props = new WordApp.DocProperties.FontPropertiesViewModel(DocumentViewModel, _model.getEditorView(), spanProps, true);
                    props.Update();
                    CurrentFontProperties = props;
                }
                else
                {
                    CurrentFontProperties.Update();
                }

                UpdateCursorTextProperties();

                if (updateProperties)
                {
                    UpdateFindPosition();
                    UpdatePropertiesViewModelsAsync();
                }

                DocumentViewModel?.TOCPreviewModel?.ResetTOCPreview();
            }
            else
            {
                TheCursor = null;

                CurrentFontProperties = null;
                CurrentParagraphProperties = null;
                _currentSelection = MiraLor.Input.TextSelection.Empty;
                _cursorViewModel.Selection = _currentSelection;
                _cursorViewModel.CursorRectInWholeView = Rect.Empty;

                SelectedGraphic.GraphicId = -1;
            }
        }

        /// <summary>
        /// Moves find's start position to the caret unless find is focused or searching a
        /// sub-document.
        /// </summary>
        protected void UpdateFindPosition()
        {
            if (DocumentViewModel.FindReplace.HasFindReplace
                && !DocumentViewModel.FindReplace.IsFocused
                && !DocumentViewModel.FindReplace.IsHittingSubDocument)
            {
                DocumentViewModel.FindReplace.UpdateStartPosition(false, false, true);
            }
        }

        /// <summary>
        /// Acts only for a collapsed caret; with scrollOnly the stored caret rect is reused and
        /// only shifted.
        /// </summary>
        protected virtual void UpdateCursorBoundsFromModel(bool scrollOnly = false)
        {
            if (TheCursor != null)
            {
                UpdateCursorRectForCursor(TheCursor, scrollOnly);

                UpdateStaticCursorRectForCursor(TheCursor, true, false);
                TouchSelectionViewModel.MovingCursorRectInWholeView = TouchSelectionViewModel.StaticCursorRectInWholeView;
                TouchSelectionViewModel.MovingCursorRectInViewport = TouchSelectionViewModel.StaticCursorRectInViewport;
            }
        }

        /// <summary>
        /// Bottom-right of the moving caret, or the origin without a model.
        /// </summary>
        internal virtual Point GetContextMenuPosition()
        {
            if (_model != null)
            {
                return GetCursorRectInWholeView(_model.getEditorView().getMovingCursor()).BottomRight;
            }
            else
            {
                return new System.Windows.Point(0, 0);
            }
        }

        /// <summary>
        /// Applies engine change flags bit by bit: 8 refreshes zoom and scale, 2 the whole width, 4
        /// the whole height, 1 the scroll origin, and a shrunken height also re-clamps the scroll.
        /// Flags 5 with a height drop from 9000 to 4000 read the new height and clamp the scroll
        /// against it. If clamping moved the origin, UpdateViewport is deferred at Send priority.
        /// </summary>
        protected virtual void updateScroll(uint flags)
        {
            if ((flags == 0) || (this._model == null))
            {
                return;
            }

            // get actual viewport rect
            Rect viewportRect = _model.getViewportRect();

            float zoom = _model.getZoom();

            bool updateZoom = false;

            if ((flags & 8u) != 0)
            {
                _zoom = zoom;
                pixelsAndIPs.ScaleTwipsToPixels = _model.getScaleTwipsToPixels();
                updateZoom = true;
            }

            bool contentSizeChanged = false;

            bool shrankHeight = false;

            if ((flags & 6u) != 0)
            {
                if ((flags & 2u) != 0)
                {
                    // Only a width change counts as a content size change; a height change alone
                    // does not reposition floating overlays here.
                    WholeWidthPx = _model.wholeWidth();
                    contentSizeChanged = true;
                }

                if ((flags & 4u) != 0)
                {
                    float height = _model.wholeHeight();
                    shrankHeight = height < WholeHeightPx;
                    WholeHeightPx = height;
                }
            }

            bool viewportChanged = false;

            if ((flags & 1u) != 0 || shrankHeight)
            {
                var newTopLeft = CalculateValidScroll(viewportRect.TopLeft);

                _scrollXPx = newTopLeft.X;
                _scrollYPx = newTopLeft.Y;

                // Marks a pending viewport push when the engine's origin lay outside the valid
                // range.
                this._updateViewportPending |= newTopLeft != viewportRect.TopLeft;

                viewportChanged = true;
            }

            if (contentSizeChanged || updateZoom)
            {
                UpdateFloatingModels();
            }

            if (updateZoom)
            {
                NotifyPropertyChanged(ZoomScaleProperty);
                NotifyPropertyChanged(ZoomPercentProperty);
                NotifyPropertyChanged("ZoomWithCenter");
            }

            if (viewportChanged)
            {
                NotifyPropertyChanged(WordBasePresenterViewModel.ScrollProperty);
            }

            // if Viewport Pending -> postpone viewport update
            // when document changes width and keeps the height
            // so we prevent loading a bigger diagonal
            if (this._updateViewportPending)
            {
                // Runs only while the document still has an active view model.
                _dispatcher.BeginInvoke(() =>
                {
                    if (this.DocumentViewModel.ActiveViewModel != null)
                    {
                        this._updateViewportPending = false;
                        this.UpdateViewport();
                    }
                }, DispatcherPriority.Send);
            }
        }

        #endregion Properties


        #region Model

        private static string TAG = "WordBasePresenterViewModel";
        private const string ViewportProperty = "Viewport";
        private const string ScrollProperty = "Scroll";
        private const string TheCursorProperty = "TheCursor";


        /// <summary>
        /// Replacing the model clears the caret and rebuilds state through RefreshFromModel;
        /// assigning the same instance does nothing.
        /// </summary>
        public quarefen.wordbe.WBEDocPresentation Model
        {
            get
            {
                return this._model;
            }
            set
            {
                if (this._model != value)
                {
                    this._model = value;

                    TheCursor = null;

                    RefreshFromModel();
                }
            }
        }

        public PixelsTwipsAndIPs PixelsAndIPs
        {
            get { return pixelsAndIPs; }
            set { pixelsAndIPs = value; }
        }

        public bool IsShowingFormatingSymbols { get { return _model.isShowingFormatingSymbols(); } }

        public bool IsShowingTableGridLines { get { return _model.isShowingTableGridLines(); } }

        /// <summary>
        /// Hooks a new text editor to the caret view model and reads scale, whole size and viewport
        /// size from the engine; with no model these are cleared. Either way UpdateCursorFromModel
        /// runs last.
        /// </summary>
        protected virtual void RefreshFromModel()
        {
            if (_model != null)
            {
                QuareFen.Logging.Log.WriteRelease(WordBasePresenterViewModel.TAG, "RefreshFromModel() with new model");

                this.DocumentViewModel.UpdateCurrentStyle(CurrentParagraphProperties, CurrentFontProperties);
                _cursorViewModel.TextEditor = new TextEditorImpl(this._model, this);
                this.pixelsAndIPs.ScaleTwipsToPixels = _model.getScaleTwipsToPixels();
                WholeWidthPx = _model.wholeWidth();
                WholeHeightPx = _model.wholeHeight();

                Rect viewportRect = _model.getViewportRect();
                this._viewportWidthPx = viewportRect.Width;
                this._viewportHeightPx = viewportRect.Height;
            }
            else
            {
                QuareFen.Logging.Log.WriteRelease(WordBasePresenterViewModel.TAG, "RefreshFromModel() with no model");

                this._cursorViewModel.TextEditor = null;
                WholeWidthPx = 0;
                WholeHeightPx = 0;
            }

            UpdateCursorFromModel();
        }

        /// <summary>
        /// Negative ids are ignored; valid ones are applied as a change command through
        /// callAsyncTask.
        /// </summary>
        public async void ChangeStyle(int styleID)
        {
            if (styleID >= 0)
            {
                await this._documentViewModel.callAsyncTask(() => { _model.getEditorView().changeStyle(styleID); }, CommandTypeFlags.ChangeCommand, "ApplyStyleAsynTask");
            }
        }

        /// <summary>
        /// Refreshes vertical-text state; when the selection itself moved, also rebuilds the table
        /// of contents overlay and the active table range.
        /// </summary>
        protected virtual void UpdateSelection(bool selectionInViewChanged)
        {
            IsVerticalText = Model.getEditorView().isCursorInVerticalText();
            if (selectionInViewChanged)
            {
                UpdateTableOfContents(true);
                UpdateActiveTableRange();
            }
        }

        /// <summary>
        /// Sets the caret rect in whole view and viewport. The viewport copy takes the system caret
        /// width converted to IP and is shifted by ScrollForUIElements. scrollOnly reuses the
        /// stored rect and skips rotation, so only the scroll offset changes.
        /// </summary>
        protected void UpdateCursorRectForCursor(quarefen.wordbe.Cursor cursor, bool scrollOnly = false)
        {
            Rect r;
            if (scrollOnly)
            {
                r = CursorViewModel.CursorRectInWholeView;
            }
            else
            {
                r = GetCursorRectInWholeView(cursor);
            }
            if (r != Rect.Empty)
            {
                if (!scrollOnly)
                {
                    CursorViewModel.CursorRectInWholeView = r;
                }
                r.Width = pixelsAndIPs.pixelsToIP((float)System.Windows.Forms.SystemInformation.CaretWidth);
                r.Offset(-ScrollForUIElements.X, -ScrollForUIElements.Y);
                CursorViewModel.CursorRectInViewport = r;
            }

            if (!scrollOnly)
            {
                quarefen.wordbe.TextDirectionProperty direction = cursor.getTextDirection();
                CursorViewModel.Rotation = WordBasePresenterViewModel.GetRotationFromDirection(direction);
            }
        }

        /// <summary>
        /// Uses the engine's language code or, when it is 0 or less, the current input language.
        /// The culture display name is reshaped, so English (United States) becomes English -
        /// United States; unknown codes are ignored.
        /// </summary>
        private void UpdateCurrentLanguage()
        {
            if (this.Model != null)
            {
                int code = this.Model.getEditorView().getCurrentLanguageCode();
                if (code <= 0)
                {
                    code = WordWindow.CurrentInputLanguageCode;
                }

                try
                {
                    System.Globalization.CultureInfo cultureInfo = CultureInfo.GetCultureInfo(code);
                    if (cultureInfo != null)
                    {
                        string langName = cultureInfo.DisplayName;
                        langName = langName.Replace("(", "- ");
                        langName = langName.Replace(")", "");
                        CurrentCursorLanguageName = langName;
                    }
                }
                catch
                {
                }
            }
        }

        private void UpdateCursorTextProperties()
        {
            CursorViewModel.FontSize = this.CurrentFontProperties?.FontSize?.Value;
            CursorViewModel.FontName = this.CurrentFontProperties?.FontName?.Value;
        }

        /// <summary>
        /// Caret rotation in degrees: horizontal directions give 0, bottom-to-top -90,
        /// top-to-bottom 90; TransformArrow divides it by 90.
        /// </summary>
        public static double GetRotationFromDirection(quarefen.wordbe.TextDirectionProperty direction)
        {
            switch (direction)
            {
                case quarefen.wordbe.TextDirectionProperty.lrTb:
                case quarefen.wordbe.TextDirectionProperty.lrTbV:
                    return 0;

                case quarefen.wordbe.TextDirectionProperty.btLr:
                    return -90;

                case quarefen.wordbe.TextDirectionProperty.tbRl:
                case quarefen.wordbe.TextDirectionProperty.tbRlV:
                case quarefen.wordbe.TextDirectionProperty.tbLrV:
                    return 90;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Touch handle rect: by default the symbol rect at the cursor, with bCursorOnlyHeight the
        /// caret rect, with scrollOnly the stored rect; the viewport copy subtracts Scroll.
        /// </summary>
        protected void UpdateStaticCursorRectForCursor(quarefen.wordbe.Cursor cursor, bool bCursorOnlyHeight = false, bool scrollOnly = false)
        {
            Rect r;
            if (scrollOnly)
            {
                r = TouchSelectionViewModel.StaticCursorRectInWholeView;
            }
            else if (!bCursorOnlyHeight)
            {
                r = GetSymbolRectInWholeView(cursor);
            }
            else
            {
                r = GetCursorRectInWholeView(cursor);
            }
            if (r != Rect.Empty)
            {
                if (!scrollOnly)
                {
                    this.TouchSelectionViewModel.StaticCursorRectInWholeView = r;
                }
                r.Offset(-Scroll.X, -Scroll.Y);
                this.TouchSelectionViewModel.StaticCursorRectInViewport = r;
            }
        }

        protected void UpdateMovingCursorRectForCursor(quarefen.wordbe.Cursor cursor, bool bCursorOnlyHeight = false, bool scrollOnly = false)
        {
            Rect r;
            if (scrollOnly)
            {
                r = TouchSelectionViewModel.MovingCursorRectInWholeView;
            }
            else if (!bCursorOnlyHeight)
            {
                r = GetSymbolRectInWholeView(cursor);
            }
            else
            {
                r = GetCursorRectInWholeView(cursor);
            }
            if (r != Rect.Empty)
            {
                if (!scrollOnly)
                {
                    this.TouchSelectionViewModel.MovingCursorRectInWholeView = r;
                }
                r.Offset(-Scroll.X, -Scroll.Y);
                this.TouchSelectionViewModel.MovingCursorRectInViewport = r;
            }
        }

        /// <summary>
        /// The engine returns the symbol in viewport pixels; converting to IP and adding the
        /// viewport origin gives whole-view coordinates. A null cursor gives Rect.Empty.
        /// </summary>
        protected Rect GetSymbolRectInWholeView(quarefen.wordbe.Cursor cursor)
        {
            if (cursor != null)
            {
                Rect symbolRect;
                symbolRect = _model.getSymbolRectInViewportAtCursor(cursor);
                symbolRect = pixelsAndIPs.pixelsToIP(symbolRect);
                symbolRect.Offset(new Vector(Viewport.TopLeft.X, Viewport.TopLeft.Y));

                return symbolRect;
            }
            else
            {
                return Rect.Empty;
            }
        }

        /// <summary>
        /// Visible positions are the ones the view side uses; absolute positions are the engine's,
        /// converted under the current tracking view mode.
        /// </summary>
        public int AbsoluteToVisibleTextPosition(int absolutePosition)
        {
            return _model.getEditorView().fromAbsoluteToVisible(absolutePosition).Value();
        }

        public int VisibleToAbsoluteTextPosition(int visiblePosition)
        {
            return _model.getEditorView().toAbsoluteFromVisible(new quarefen.wordbe.TDVisualTextPosition(visiblePosition, quarefen.wordbe.TrackingVisualMode.current));
        }

        /// <param name="c">the cursor to be used as a reference position</param>
        /// <returns>Rectangle that is the cell box/table cell</returns>
        public Rect GetCursorCellBoxInViewPort(quarefen.wordbe.Cursor c)
        {
            return _model.getCursorCellBoxInViewPort(c);
        }

        /// <summary>
        /// Cell box converted from viewport pixels to IP and then to twips.
        /// </summary>
        protected virtual Rect GetCursorCellBoxPageTw(quarefen.wordbe.Cursor c)
        {
            return this.pixelsAndIPs.ipToTwips(this.pixelsAndIPs.pixelsToIP(GetCursorCellBoxInViewPort(c)));
        }

        protected abstract Rect GetAutoCorrectRectInWholeView(quarefen.wordbe.Cursor cursor, quarefen.wordbe.AutoCorrectRulesID autoCorrectRuleId);

        protected abstract Rect GetGraphicRectInWholeView(quarefen.wordbe.Cursor grCursor);

        #endregion Model

        public int displayPixelsPerInch
        {
            get { return this.pixelsAndIPs.PixelsPerInch; }
        }

        /// <summary>
        /// The IP tolerance expressed in pixels, and below in engine twips for hit tests.
        /// </summary>
        public int tableBorderHitTolerancePx
        {
            get { return (int)this.pixelsAndIPs.ipToPixels((float)WordBasePresenterViewModel.tableBorderHitToleranceIP); }
        }

        public quarefen.MeasureTypes.Twips tableBorderHitToleranceTwips
        {
            get { return this.pixelsAndIPs.ipToLibraryTwips((double)WordBasePresenterViewModel.tableBorderHitToleranceIP); }
        }

        /// <summary>
        /// Pushes the pixel scroll and size to the engine and repositions overlays, unless updates
        /// are disabled, there is no model, or commands are blocked.
        /// </summary>
        protected virtual void UpdateViewport()
        {
            if (!this.CanUpdateViewPort)
            {
                return;
            }

            if (this._model == null)
            {
                return;
            }

            if (!this.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                return;
            }

            Rect viewport = new Rect(this._scrollXPx, this._scrollYPx, this._viewportWidthPx, this._viewportHeightPx);
            _model.setViewportRect(viewport);
            UpdateFloatingModels();
        }

        public void SaveRedoViewStateForLastOperation()
        {
            _model?.getEditorView()?.saveRedoViewStateForLastOperation();
        }

        public void SaveUndoViewStateForNextOperation()
        {
            _model?.getEditorView()?.saveUndoViewStateForNextOperation();
        }

        /// <summary>
        /// returns the AutoShapes object for the current file
        /// </summary>
        public DocumentLibrary.AutoShapes AutoShapes
        {
            get => new DocumentLibrary.AutoShapes(quarefen.wordbe.SWIGTYPE_p_quarefen__shapes__AutoShapes.getCPtr(_model.getAutoShapes()).Handle, false);
        }

        #region TableOfContents

        /// <summary>
        /// Rebuilds the table of contents overlay list. Nothing changes during an internal drag.
        /// Items are built only for the active editing view model at zoom 0.4 or more; otherwise an
        /// empty list is set, which hides them.
        /// </summary>
        public void UpdateTableOfContents(bool tableOfContentsVisible)
        {
            if (MouseStatus.DragDropSource)
            {
                return;
            }

            tableOfContentsVisible &= DocumentViewModel?.ActiveEditingViewModel == this;

            var tableOfContentsList = new List<WordApp.ViewModels.TableOfContentsViewModel>();
            if (tableOfContentsVisible && ZoomScale >= minZoomForTableOfContents)
            {
                foreach (quarefen.wordbe.TableOfContentsInfo info in _model.getTableOfContentsInfoForCurrentSelection())
                {
                    var tableOfContents = new WordApp.ViewModels.TableOfContentsViewModel(this);
                    tableOfContents.rect = pixelsAndIPs.pixelsToIP(new Rect(info.rectInView.origin.x, info.rectInView.origin.y, info.rectInView.size.width, info.rectInView.size.height));
                    tableOfContents.Range = new quarefen.wordbe.TDTextRange(info.rangeInDocument.getStartPosition(), info.rangeInDocument.getEndPosition());
                    tableOfContents.ShowModifyButtons = info.showModifyButtons;
                    tableOfContentsList.Add(tableOfContents);
                }
            }

            TableOfContentsList = tableOfContentsList;
        }

        #endregion TableOfContents

        #region Insert Shape
        /// <summary>
        /// Inserts the requested shape and records an analytics event with its type.
        /// </summary>
        public void insertShape(InsertShapeArgs args)
        {
            insertShape(args.ShapeType, args.ShapeStartClickPos, args.Location, args.RectInViewPort);
            MiraLor.Utils.Analytics.MSGA4Analytics.TrackEvent(WordApp.Utils.Analytics.InsertEvents.insert_graphic_object,
                new Dictionary<Enum, object>() { { WordApp.Utils.Analytics.InsertEventParameters.object_type, args.ShapeType.ToString() } });
        }

        /// <summary>
        /// Converts the whole-view click to viewport pixels, moves the caret there with a 1-twip
        /// tolerance, then inserts.
        /// </summary>
        public void insertShape(quarefen.wordbe.ShapeType shapeType, Point shapeStartClickPos, quarefen.wordbe.HitGraphicArea hitGraphicArea, Rect rectInViewPort)
        {
            shapeStartClickPos.Offset(-Scroll.X, -Scroll.Y);
            Point pt = pixelsAndIPs.ipToPixels(shapeStartClickPos);

            quarefen.wordbe.Cursor cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt), new quarefen.wordbe.CursorHitParams(new Twips(1)));
            _model.setSelection(cursor, false);

            this.insertShape(shapeType, hitGraphicArea, pt, rectInViewPort);
        }

        /// <summary>
        /// The inserted type is read from InsertShapeVM, with in-front-of or below-text wrapping
        /// and absolute positioning.
        /// </summary>
        public virtual void insertShape(quarefen.wordbe.ShapeType shapeType, quarefen.wordbe.HitGraphicArea hitGraphicArea, Point shapeStartClickPos, Rect rectInViewPort)
        {
            _model.getEditorView().insertShape(this.InsertShapeVM.ShapeType, hitGraphicArea, quarefen.wordbe.WordprocesingMLWrapTypes.INFRONTOF_BELOW_TEXT, quarefen.wordbe.Positions.Absolute);
        }

        #endregion Insert Shape

        #region TableBorder

        protected virtual bool CanEditTableBorders()
        {
            return DocumentViewModel.EditFunctionsEnabled;
        }

        /// <summary>
        /// Outside print preview, starts an engine resize, shows the border handle and hooks
        /// Escape; the handler is removed before it is added so it is never attached twice.
        /// </summary>
        private void StartTableResize(quarefen.wordbe.Cursor cursor)
        {
            if (!InPrintPreviewMode)
            {
                _model.getEditorView().startTableResize(cursor);
                UpdateSelectedTableBorder(cursor);
                IsEditingTableBorder = true;
                ((MiraLor.MSApplication)System.Windows.Application.Current).MainWindow.KeyDown -= TableResize_KeyDown;
                ((MiraLor.MSApplication)System.Windows.Application.Current).MainWindow.KeyDown += TableResize_KeyDown;
            }
        }

        /// <summary>
        /// Escape cancels the resize with zero delta.
        /// </summary>
        private void TableResize_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape
                && IsEditingTableBorder)
            {
                EndTableResize(0);
                e.Handled = true;
                ((MiraLor.MSApplication)System.Windows.Application.Current).MainWindow.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// When the handle is visible, commits the delta converted from IP to twips and hides the
        /// handle; then clears the editing flag and refocuses the caret view model.
        /// </summary>
        private void EndTableResize(double resizeDelta)
        {
            if (this._selectedTableBorder.Visible)
            {
                ((MiraLor.MSApplication)System.Windows.Application.Current).MainWindow.KeyDown -= TableResize_KeyDown;
                _model.getEditorView().endTableResize((float)pixelsAndIPs.ipToTwips(resizeDelta));
                this._selectedTableBorder.Visible = false;
                this._selectedTableBorder.TableCursor = null;
                MouseStatus.ResetStatus();
            }

            IsEditingTableBorder = false;

            if (this.CursorViewModel != null)
            {
                this.CursorViewModel.SelectingByMouse = false;
                this.CursorViewModel.RequestFocus(false);
            }
        }

        /// <summary>
        /// Repositions a visible resize handle after scrolling or zooming.
        /// </summary>
        private void UpdateSelectedTableBorder()
        {
            if (this._selectedTableBorder.Visible
                && this._selectedTableBorder.TableCursor != null)
            {
                this._selectedTableBorder.ViewPortSize = Viewport.Size;
                this._selectedTableBorder.ScrollOffset = ScrollForUIElements;

                _selectedTableBorder.SelectedBorderPosition = GetSelectedTableBorderPositionInWholeView(_selectedTableBorder.TableCursor);
                _selectedTableBorder.MinMove = this.GetSelectedTableBorderMinMove(_selectedTableBorder.TableCursor);
                _selectedTableBorder.MaxMove = this.GetSelectedTableBorderMaxMove(_selectedTableBorder.TableCursor);
            }
        }

        protected abstract System.Windows.Point GetSelectedTableBorderPositionInWholeView(quarefen.wordbe.Cursor cursor);

        protected abstract double GetSelectedTableBorderMinMove(quarefen.wordbe.Cursor cursor);

        protected abstract double GetSelectedTableBorderMaxMove(quarefen.wordbe.Cursor cursor);

        /// <summary>
        /// Shows the handle only when the cursor hits a table border, and records orientation and
        /// move limits.
        /// </summary>
        private void UpdateSelectedTableBorder(quarefen.wordbe.Cursor cursor)
        {
            bool visible = cursor.isTableBorderHit();
            this._selectedTableBorder.Visible = visible;

            if (visible)
            {
                this._selectedTableBorder.TableCursor = cursor;
                this._selectedTableBorder.Horizontal = cursor.isTableBorderHitAndHorizontal();

                this._selectedTableBorder.ViewPortSize = Viewport.Size;
                this._selectedTableBorder.ScrollOffset = ScrollForUIElements;

                _selectedTableBorder.SelectedBorderPosition = GetSelectedTableBorderPositionInWholeView(cursor);
                _selectedTableBorder.MinMove = this.GetSelectedTableBorderMinMove(cursor);
                _selectedTableBorder.MaxMove = this.GetSelectedTableBorderMaxMove(cursor);
            }
            else
            {
                this._selectedTableBorder.TableCursor = null;
            }
        }

        private bool IsEditingTableBorder { get; set; }


        /// <summary>
        /// Computes ruler values in twips for the cell at the static caret. Left is cell left plus
        /// its left margin; right is page width minus cell right plus right margin, so page 12240,
        /// cell right 9000 and margin 108 give 3348. Top and bottom follow the same pattern with
        /// the page height, and inside a container the page offset shifts margins and border
        /// positions.
        /// </summary>
        public void UpdateCurrentTableCell()
        {
            var cursor = _model.getEditorView().getStaticCursor();

            if (cursor == null || !IsTableSelected())
            {
                return;
            }

            var cellBoxPageTw = this.GetCursorCellBoxPageTw(cursor);

            int cursorCellBoxLeftMarginTw = this._model.getCursorCellBoxLeftMarginTw(cursor);
            this.CurrentTableCellLeftMargin = (int)(cellBoxPageTw.Left + cursorCellBoxLeftMarginTw);
            int cursorCellBoxRightMarginTw = this._model.getCursorCellBoxRightMarginTw(cursor);
            this.CurrentTableCellRightMargin = (int)((int)this.CurrentSectionPropertiesViewModel.PageWidth.Value - cellBoxPageTw.Right + cursorCellBoxRightMarginTw);

            int cursorCellBoxTopMarginTw = this._model.getCursorCellBoxTopMarginTw(cursor);
            this.CurrentTableCellTopMargin = (int)cellBoxPageTw.Top + cursorCellBoxTopMarginTw;

            int cursorCellBoxBottomMarginTw = this._model.getCursorCellBoxBottomMarginTw(cursor);
            this.CurrentTableCellBottomMargin = (int)((int)this.CurrentSectionPropertiesViewModel.PageHeight.Value - cellBoxPageTw.Bottom + cursorCellBoxBottomMarginTw);

            var offsetTw = new System.Windows.Point();
            if (this.SubDocumentContainer != null)
            {
                offsetTw = this.pixelsAndIPs.ipToTwips(this.SubDocumentContainer.GetContainerPageOffsetIP(this.DocumentViewModel?.MainTextViewModel as WordApp.PageView.WordPagesViewModel));
                this.CurrentTableCellLeftMargin += (int)offsetTw.X;
                this.CurrentTableCellRightMargin -= (int)offsetTw.X;
                this.CurrentTableCellTopMargin += (int)offsetTw.Y;
                this.CurrentTableCellBottomMargin -= (int)offsetTw.Y;
            }

            var currentTableRowMovingBorders = new List<RulerBorderInfo>();
            _currentTableRowBorderInfo = _model.getCursorTableRowsBorderInfo(cursor);
            foreach (quarefen.wordbe.TableBorderInfo tableBorderInfo in _currentTableRowBorderInfo)
            {
                var test = new RulerBorderInfo((quarefen.wordbe.Border)tableBorderInfo._border, (double)tableBorderInfo._borderX, (double)tableBorderInfo._borderY, (double)tableBorderInfo._borderMarginBeforeTw, (double)tableBorderInfo._borderMarginAfterTw);
                test.Position += offsetTw.Y;

                currentTableRowMovingBorders.Add(test);
            }
            this.CurrentTableRowMovingBorders = currentTableRowMovingBorders;

            var currentTableColMovingBorders = new List<RulerBorderInfo>();
            _currentTableColumnBorderInfo = _model.getCursorTableColumnsBorderInfo(cursor);
            foreach (quarefen.wordbe.TableBorderInfo tableBorderInfo in _currentTableColumnBorderInfo)
            {
                var test = new RulerBorderInfo((quarefen.wordbe.Border)tableBorderInfo._border, (double)tableBorderInfo._borderX, (double)tableBorderInfo._borderY, (double)tableBorderInfo._borderMarginBeforeTw, (double)tableBorderInfo._borderMarginAfterTw);
                test.Position += offsetTw.X;

                currentTableColMovingBorders.Add(test);
            }
            this.CurrentTableColumnMovingBorders = currentTableColMovingBorders;
        }

        #endregion TableBorder

        /// <summary>
        /// Hides the caret in preview and lets subclasses react before the margins are raised
        /// again; the base ends sub-document editing.
        /// </summary>
        public bool InPrintPreviewMode
        {
            get
            {
                return _printPreviewMode;
            }
            set
            {
                if (_printPreviewMode != value)
                {
                    _printPreviewMode = value;

                    this.CursorViewModel.CursorVisibility = value ? Visibility.Hidden : Visibility.Visible;
                    PrintPreviewModeChanged();

                    NotifyPropertyChanged("InPrintPreviewMode");
                    NotifyPropertyChanged("PagePrintMarginIP");
                }
            }
        }

        public Thickness PagePrintMarginIP
        {
            get
            {
                if (!InPrintPreviewMode)
                {
                    return _pagePrintZeroMargin;
                }
                else
                {
                    return this.pixelsAndIPs.twipsToIP(_pagePrintMarginTw);
                }
            }
        }

        public Thickness PagePrintMarginTw
        {
            set
            {
                if (_pagePrintMarginTw != value)
                {
                    _pagePrintMarginTw = value;
                    NotifyPropertyChanged("PagePrintMarginIP");
                }
            }
        }

        #region AutoCorrect
        public AutoCorrectViewModel AutoCorrectViewModel
        {
            get { return _autoCorrectViewModel; }
            set
            {
                _autoCorrectViewModel = value;
                NotifyPropertyChanged("AutoCorrectViewModel");
            }
        }

        /// <summary>
        /// Reloads auto-correct rules; correction marks are rebuilt only when showing the buttons
        /// changed. The spell-as-you-type setting is then applied to the document.
        /// </summary>
        public void RefreshAutoCorrectViewModel()
        {
            if (this.AutoCorrectViewModel != null)
            {
                AutoCorrectRulesManager.LoadAutoCorrectRules(this.DocumentViewModel.MainWordDocument, out bool showAutoCorrectButtons);
                if (this.AutoCorrectViewModel.ShowAutoCorrectButtons != showAutoCorrectButtons)
                {
                    AutoCorrectViewModel.ShowAutoCorrectButtons = showAutoCorrectButtons;
                    UpdateAppliedCorrections();
                }

                ProofingOptionsSetting checkSpellingAsYouTypeSetting = AutoCorrectRulesManager.GetSpellingOptionSetting(ProofingOptionsSpellingOptionsSettingEnum.CheckSpellingAsYouType);
                DocumentViewModel.IsSpellcheckEnabled = checkSpellingAsYouTypeSetting.Value;
            }
        }

        /// <summary>
        /// Marks are cleared while editing a sub-document or without a model.
        /// </summary>
        public void UpdateAppliedCorrections()
        {
            if (this.Model != null && !IsEditingSubDocument)
            {
                this.AutoCorrectViewModel?.UpdateAppliedCorrections(this.Model.getEditorView(), new GetAutoCorrectRectInWholeViewDelegate(GetAutoCorrectRectInWholeView));
            }
            else
            {
                this.AutoCorrectViewModel?.UpdateAutoCorrectViewModel(new List<AutoCorrectIndicatorViewModel>());
            }
        }

        /// <summary>
        /// Keeps open linked text boxes in step with the viewport and zoom.
        /// </summary>
        public void UpdateLinkedTextBoxes()
        {
            if (LinkedTextBoxesHolder.HasLinkedTextBoxes)
            {
                LinkedTextBoxesHolder.LinkedTextBoxes.Viewport = Viewport;
                LinkedTextBoxesHolder.LinkedTextBoxes.ZoomScale = ZoomScale;
            }
        }

        #endregion AutoCorrect

        #region Hyperlinks

        public bool CanInsertHyperlink()
        {
            return this._model.getEditorView().canInsertHyperlink();
        }

        public bool CanEditHyperlink()
        {
            return this._model.getEditorView().canEditHyperlink();
        }

        /// <summary>
        /// A given cursor looks up the link at that cursor; otherwise the engine looks at the caret
        /// or selection.
        /// </summary>
        public string GetSelectedHyperlinkURL(quarefen.wordbe.Cursor c = null)
        {
            string url = "";
            if (c != null)
            {
                url = GetHyperlinkURLFromCursor(c);
            }
            else
            {
                url = this.Model.getEditorView().getLinkURLAtCursorOrSelection();
            }

            return url;
        }

        public string GetHyperlinkURLFromCursor(quarefen.wordbe.Cursor c)
        {
            var hyperlinkCursor = GetHyperlinkCursor(c);
            if (this.Model.getEditorView().isHyperlinkAtCursor(hyperlinkCursor))
            {
                return this.Model.getEditorView().getLinkURLAtCursor(hyperlinkCursor);
            }

            return "";
        }

        public void CopyHyperlink()
        {
            if (CanEditHyperlink())
            {
                DocumentEditorCommands.copyHyperlinkUrl();
            }
        }

        public void OpenHyperlink()
        {
            OpenHyperlink(null);
        }

        /// <summary>
        /// Links starting with # go to the bookmark after the #, so #Intro goes to Intro. Others
        /// open at ApplicationIdle priority with the tooltip hidden meanwhile and shown again
        /// afterwards.
        /// </summary>
        public void OpenHyperlink(quarefen.wordbe.Cursor c)
        {
            string url = GetSelectedHyperlinkURL(c);
            if (!string.IsNullOrEmpty(url))
            {
                if (url.StartsWith("#"))
                {
                    GotoBookmark(url.Remove(0, 1));
                    return;
                }

                TooltipText = string.Empty;
                ShowTooltip = false;
                _dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                    () =>
                    {
                        MiraLor.Utils.UriUtils.Open(url, true);
                        ShowTooltip = true;
                    });
            }
        }

        #endregion Hyperlinks

        #region Settings

        private readonly OfficeSuite.Settings.IApplicationSettingsRepository applicationSettingsRepository;

        private IDisposable applicationSettingsChangedSubscription;

        /// <summary>
        /// Only proofing option changes reload auto-correct.
        /// </summary>
        private void ApplicationSettings_PropertiesChanged(IEnumerable<string> propertiesChanged)
        {
            if (propertiesChanged.Any(p => p == nameof(IApplicationSettings.DialogProofOptionsSettings)))
            {
                RefreshAutoCorrectViewModel();
            }
        }
        #endregion Settings

        /// <summary>
        /// Maps the user's unit to the engine's, inches for unknown units, and tells the editor
        /// view.
        /// </summary>
        private void MeasureUnitsManager_MeasureUnitChanged(object sender, EventArgs e)
        {
            quarefen.wordbe.WordBEDotNet.setCurrentUnits((GetMeasureUnitsFromUserUnit(MeasureUnitsManager.CurrentUserMeasureUnit)));
            _model?.getEditorView().measurementsUnitsChanged();
        }

        private quarefen.wordbe.UnitConverter.Units GetMeasureUnitsFromUserUnit(UnitType userUnit)
        {
            switch (userUnit)
            {
                case UnitType.InchUnit:
                    return quarefen.wordbe.UnitConverter.Units.Inches;
                case UnitType.CentimeterUnit:
                    return quarefen.wordbe.UnitConverter.Units.Centimeters;
                case UnitType.MilimeterUnit:
                    return quarefen.wordbe.UnitConverter.Units.Millimeters;
                case UnitType.PointUnit:
                    return quarefen.wordbe.UnitConverter.Units.Points;
                default:
                    return quarefen.wordbe.UnitConverter.Units.Inches;
            }
        }

        /// <summary>
        /// A change in edit permission raises the two properties that depend on it.
        /// </summary>
        private void DocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "EditFunctionsEnabled")
            {
                NotifyPropertyChanged("CanEditTextProperties");
                NotifyPropertyChanged("CanFormatPainterCopy");
            }
        }

        protected virtual void PrintPreviewModeChanged()
        {
            StopEditSubDocument(true);
        }

        /// <summary>
        /// Moves a touch selection handle. The target is the handle point plus the drag, shifted up
        /// by 12 and converted to pixels. A collapsed caret moves to the hit when it differs;
        /// otherwise the dragged end is replaced unless the hit equals either end. The view then
        /// autoscrolls near its edges.
        /// </summary>
        public void MoveSelection(Point original, Vector direction, bool isStaticCursor)
        {
            Point target = original + direction;
            target.Y -= 12;
            target = pixelsAndIPs.ipToPixels(target);

            if (this.CursorViewModel.Selection.IsCursor())
            {
                var cursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(target), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips));
                int textPos = cursor.getTextPos();
                if (this.CursorViewModel.Selection.Start != AbsoluteToVisibleTextPosition(textPos))
                {
                    _model.getEditorView().setSelection(cursor);
                }
            }
            else
            {
                bool selectionChanged = true;
                var staticCursor = _model.getEditorView().getStaticCursor();
                int staticPos = staticCursor.getTextPos();
                var movingCursor = _model.getEditorView().getMovingCursor();
                int movingPos = movingCursor.getTextPos();
                var hitCursor = _model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(target), new quarefen.wordbe.CursorHitParams(tableBorderHitToleranceTwips));
                int hitPos = hitCursor.getTextPos();

                if (isStaticCursor)
                {
                    if (hitPos == staticPos || hitPos == movingPos)
                    {
                        selectionChanged = false;
                    }
                    else
                    {
                        staticCursor = hitCursor;
                    }
                }
                else if (hitPos == movingPos || hitPos == staticPos)
                {
                    selectionChanged = false;
                }
                else
                {
                    movingCursor = hitCursor;
                }

                if (selectionChanged)
                {
                    this.Model.getEditorView().setSelection(staticCursor, movingCursor, true);
                }
            }

            DoTouchScroll(target);
        }

        /// <summary>
        /// Touch handle callback. When a drag of the static handle ends, the engine selection is
        /// set with its ends swapped; during a drag the handle moves through MoveSelection.
        /// ConvertedFromStylus is set around both calls.
        /// </summary>
        public void TextSelectionChanged(TextSelectionChangeArg arg)
        {
            Point original;
            if (arg.Original.HasValue)
            {
                original = arg.Original.Value;
            }
            else if (arg.IsStaticCursor)
            {
                original = this.TouchSelectionViewModel.StaticCursorRectInViewport.BottomLeft;
            }
            else
            {
                original = this.TouchSelectionViewModel.MovingCursorRectInViewport.BottomLeft;
            }

            if (arg.TextSelectionCompleted)
            {
                if (arg.IsStaticCursor)
                {
                    var staticCursor = _model.getEditorView().getStaticCursor();
                    var movingCursor = _model.getEditorView().getMovingCursor();
                    MouseStatus.ConvertedFromStylus = true;
                    this.Model.getEditorView().setSelection(movingCursor, staticCursor, true);
                    MouseStatus.ConvertedFromStylus = false;
                }
            }
            else
            {
                MouseStatus.ConvertedFromStylus = true;
                MoveSelection(original, arg.Direction, arg.IsStaticCursor);
                MouseStatus.ConvertedFromStylus = false;
            }
        }

        /// <summary>
        /// Autoscroll near edges: within one caret height of the top or left, the scroll moves back
        /// by a third of the caret height; near the bottom or right, forward by half of it, so a
        /// 30-pixel caret near the bottom scrolls 15. The Scroll setter clamps the result.
        /// </summary>
        private void DoTouchScroll(Point pt)
        {
            double cursorHeightPx = pixelsAndIPs.ipToPixels(this.TouchSelectionViewModel.MovingCursorRectInViewport.Height);
            double scrollX = Scroll.X;
            double scrollY = Scroll.Y;

            if (Scroll.Y > 0 && pt.Y < cursorHeightPx)
            {
                scrollY = Scroll.Y - cursorHeightPx / 3;
            }

            if (Scroll.Y < WholeHeightPx && pt.Y + cursorHeightPx > ViewportHeightPx)
            {
                scrollY = Scroll.Y + cursorHeightPx / 2;
            }

            if (Scroll.X > 0 && pt.X < cursorHeightPx)
            {
                scrollX = Scroll.X - cursorHeightPx / 3;
            }

            if (Scroll.X < WholeWidthPx && pt.X + cursorHeightPx > ViewportWidthPx)
            {
                scrollX = Scroll.X + cursorHeightPx / 2;
            }

            Scroll = new Point(scrollX, scrollY);
        }

        /// <summary>
        /// Arrow when commands can run or there is no document view model; wait cursor while busy.
        /// </summary>
        public void RefreshMouseCursor()
        {
            if (DocumentViewModel == null || DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                MouseCursor = Cursors.Arrow;
                return;
            }

            MouseCursor = Cursors.Wait;
        }

        public virtual bool CanEditMainText()
        {
            return true;
        }

        /// <summary>
        /// Resolves the last-used colors against the current theme again.
        /// </summary>
        private void UpdateColors()
        {
            CurrentFontProperties?.FontColor?.LastColor?.UpdateColorFromTheme(_documentViewModel?.WordDocumentThemeViewModel?.Theme);
            CurrentFontProperties?.UnderlineColor?.LastColor?.UpdateColorFromTheme(_documentViewModel?.WordDocumentThemeViewModel?.Theme);
            CurrentFontProperties?.TableShadeColor?.LastColor?.UpdateColorFromTheme(_documentViewModel?.WordDocumentThemeViewModel?.Theme);
            NotifyPropertyChanged("CurrentFontProperties");
            CurrentShapeProperties?.FillColor?.LastColor?.UpdateColorFromTheme(_documentViewModel?.WordDocumentThemeViewModel?.Theme);
            CurrentShapeProperties?.LineColor?.LastColor?.UpdateColorFromTheme(_documentViewModel?.WordDocumentThemeViewModel?.Theme);
            NotifyPropertyChanged("CurrentShapeProperties");
        }

        /// <summary>
        /// Find and replace needs an open document in the application window.
        /// </summary>
        private bool CanExecuteFindReplace(object args)
        {
            return MiraLor.MSApplication.CurrentMSApp.WindowViewModel.HasDocument;
        }

        /// <summary>
        /// Minimal scrolling to make the cursor, the selected graphic or the selection visible in the viewport
        /// </summary>
        /// <param name="staticStartBeVisible">makes the static end of the selection visible, otherwise the moving end</param>
        virtual public void MakeSelectionVisible(bool staticStartBeVisible = false)
        {
            // minimal scroll to make cursor visible in viewport - maybe other parts of the selection too
            Rect cursorRectInWholeView;
            // Chooses what to reveal: the selected graphic, the caret, or both selection ends. For
            // ranges both ends are scrolled to in turn, the wanted end last so it wins when both
            // do not fit; an invalid cursor aborts.
            Rect fromRectInWholeView = Rect.Empty;
            quarefen.wordbe.Cursor cursorForScroll = null;
            bool isSelectedGraphic = SelectedGraphic.HasSelectedGraphic;
            if (isSelectedGraphic)
            {
                cursorRectInWholeView = SelectedGraphic.RectInWholeView;
            }
            else if (TheCursor != null)
            {
                cursorForScroll = TheCursor;
                cursorRectInWholeView = CursorViewModel.CursorRectInWholeView;
            }
            else
            {
                var staticCursor = _model.getEditorView().getStaticCursor();
                if (staticCursor.isValid())
                {
                    fromRectInWholeView = GetCursorRectInWholeView(staticCursor);
                }
                else
                {
                    return;
                }
                var movingCursor = _model.getEditorView().getMovingCursor();
                if (movingCursor.isValid())
                {
                    cursorRectInWholeView = GetCursorRectInWholeView(movingCursor);
                }
                else
                {
                    return;
                }

                if (staticStartBeVisible)
                {
                    cursorForScroll = staticCursor;
                }
                else
                {
                    cursorForScroll = movingCursor;
                    (cursorRectInWholeView, fromRectInWholeView) = (fromRectInWholeView, cursorRectInWholeView);
                }
            }
            this.ScrollToRect(cursorRectInWholeView);
            if (fromRectInWholeView != Rect.Empty)
            {
                this.ScrollToRect(fromRectInWholeView); // minimal scrolling to make the selection visible
            }
            // The symbol adjustment applies to text only.
            if (!isSelectedGraphic)
            {
                AdjustScrollForSymbol(cursorRectInWholeView, cursorForScroll);
            }

            BringIntoView();
        }

        /// <summary>
        /// True when the active view handled BringIntoViewCommand.
        /// </summary>
        public bool BringIntoView()
        {
            if (ActiveView != null
                && BringIntoViewCommand.CanExecute(null, ActiveView))
            {
                BringIntoViewCommand.Execute(null, ActiveView);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Text position at the top-left of the viewport.
        /// </summary>
        public int GetFirstVisiblePosition()
        {
            return Model.getCursorFromViewPoint(new quarefen.wordbe.WBEPoint(0, 0)).getTextPos();
        }

        public void MakePositionVisible(int position)
        {
            quarefen.wordbe.Cursor positionCursor = Model.getEditorView().getCursorFromTextPosition(position, 0);
            Rect positionRectInWholeView = GetCursorRectInWholeView(positionCursor);
            ScrollToRect(positionRectInWholeView);
        }

        public void MakeSelectionVisibleOnBackground()
        {
            // defer selection visibility until any pending layout and render passes are complete
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => MakeSelectionVisible()));
        }

        /// <summary>
        /// 20 points times 20 twips per point, 400 twips, as IP.
        /// </summary>
        protected double GetScrollMargin()
        {
            return pixelsAndIPs.twipsToIP(visibleScrollMarginPoints * 20);
        }

        /// <summary>
        /// Used to minimally update the Viewport such that the Rect is visible
        /// </summary>
        /// <param name="scrollToRect">the Rectangle that has to be made visible</param>
        virtual protected void ScrollToRect(Rect scrollToRect)
        {
            // calculate the selection rect in viewport coordinates
            double viewportXIp = 0;
            double viewportYIp = 0;
            // Each axis checks the far edge first, then the near edge with that shift applied, so
            // the near edge wins when the rect does not fit. With viewport 0..800 and margin 20, a
            // rect at 880..900 gives a shift of 120; a rect at 0..900 is pulled back to -20, which
            // the Scroll setter clamps.
            double scrollMarginIp = GetScrollMargin();

            // Bottom is outside screen 
            if (scrollToRect.Bottom > Viewport.Bottom - scrollMarginIp)
            {
                viewportYIp = scrollToRect.Bottom - (Viewport.Bottom - scrollMarginIp);
            }

            // The top is outside the screen
            if (scrollToRect.Top < Viewport.Top + viewportYIp + scrollMarginIp)
            {
                viewportYIp += scrollToRect.Top - (Viewport.Top + viewportYIp + scrollMarginIp);
            }

            // Right is outside the screen
            if (scrollToRect.Right > Viewport.Right - scrollMarginIp)
            {
                viewportXIp = scrollToRect.Right - (Viewport.Right - scrollMarginIp);
            }

            // Left is outside the screen
            if (scrollToRect.Left < Viewport.Left + viewportXIp + scrollMarginIp)
            {
                viewportXIp += scrollToRect.Left - (Viewport.Left + viewportXIp + scrollMarginIp);
            }

            // update scroll
            Point scroll = Scroll;
            scroll.X += viewportXIp;
            scroll.Y += viewportYIp;
            Scroll = scroll;
        }

        /// <summary>
        /// When the caret is closer to the viewport's left edge than the width of the symbol before
        /// it, scrolls left by that width so the symbol shows; the width comes from the cursor in
        /// twips.
        /// </summary>
        public void AdjustScrollForSymbol(Rect scrollToRect, quarefen.wordbe.Cursor cursor)
        {
            double symbolPreviousWidthIp = pixelsAndIPs.twipsToIP((double)cursor.getPreviousSymbolWidth());
            bool needsAdjustment = scrollToRect.Left - Viewport.Left < symbolPreviousWidthIp;
            if (symbolPreviousWidthIp > 0 && needsAdjustment)
            {
                Point scroll = Scroll;
                scroll.X -= symbolPreviousWidthIp;
                Scroll = scroll;
            }
        }

        #region CommandsDelegates

        /// <summary>
        /// Setting it runs UpdateViewport through SetProperty, so re-enabling pushes the viewport.
        /// </summary>
        public bool CanUpdateViewPort
        {
            get { return _canUpdateViewPort; }
            set { SetProperty(ref _canUpdateViewPort, value, UpdateViewport); }
        }

        #region Clipboard

        /// <summary>
        /// Defaults to main text without a model.
        /// </summary>
        public quarefen.wordbe.DocumentEditorTextId DocumentTextId
        {
            get
            {
                if (this.Model == null)
                {
                    return quarefen.wordbe.DocumentEditorTextId.mainText;
                }
                return this.Model.getEditorView().getEditingDocumentEditorTextId();
            }
        }

        public int SubDocumentTextIndex
        {
            get { return Model.getEditorView().getEditingTextIdx(); }
        }
        #endregion Clipboard

        #region PageBorders

        public WordApp.Sidebars.PageBorders.PageBordersViewModel PageBordersVM
        {
            get { return _pageBordersVM; }
            set
            {
                SetProperty(ref _pageBordersVM, value);
            }
        }

        #endregion PageBorders

        private WordApp.Sidebars.PageBorders.PageBordersViewModel _pageBordersVM;
        private ViewModels.TextDocumentChangeEvents _textDocumentChangeEvents;

        /// <summary>
        /// Created and registered with the model on first read; willCloseDocument unregisters and
        /// disposes it.
        /// </summary>
        public ViewModels.TextDocumentChangeEvents TextDocumentChangeEvents
        {
            get
            {
                if (_textDocumentChangeEvents == null)
                {
                    _textDocumentChangeEvents = new ViewModels.TextDocumentChangeEvents(_dispatcher);
                    this.Model.registerTextChangeListener(_textDocumentChangeEvents);
                }

                return _textDocumentChangeEvents;
            }
        }

        #endregion CommandsDelegates

        protected IDispatcher _dispatcher;

        public virtual void PrepareForInkDraw(Point mouseClickPos) { }

        public void UpdateCaptions(quarefen.wordbe.CaptionEditor captionEditor)
        {
            this.Model.getEditorView().updateCaptions(captionEditor);
        }

        public virtual bool HasTrackedChangesInSelection { get; }

        public TableSelectionTaskManager TableSelectionManager { get; protected set; }

        /// <summary>
        /// Stores the infos for one rectangle; the active range is refreshed only when some
        /// arrived.
        /// </summary>
        public void TableSelectionInfosReady(int rectIdx, List<ITableSelectionAndMoveDelegate> infos)
        {
            TableSelectionVM.Ready(rectIdx, infos);
            if (infos.Count > 0)
            {
                UpdateActiveTableRange();
            }
        }

        public void PostSelectionChanged()
        {
            SelectionChanged?.Invoke();
        }

        /// <summary>
        /// Subclasses extend the state through CreateState and SaveInState.
        /// </summary>
        public BasePresenterViewModelState SaveState()
        {
            BasePresenterViewModelState state = CreateState();
            SaveInState(state);
            return state;
        }

        /// <summary>
        /// Waits until the laid-out height exceeds scrollY. A fully wrapped document answers at
        /// once; otherwise WholeHeight changes are watched, resolving true once tall enough or
        /// false when wrapping finishes first.
        /// </summary>
        private async Task<bool> WaitForScrollAsync(double scrollY)
        {
            if (Model.isWholeDocumentWrapped())
            {
                return scrollY < WholeHeight;
            }

            var waitForScroll = new TaskCompletionSource<bool>();
            PropertyChangedEventHandler wholeHeightChanged = (sender, e) =>
            {
                if (e.PropertyName == "WholeHeight")
                {
                    if (scrollY < WholeHeight)
                    {
                        waitForScroll.TrySetResult(true);
                        return;
                    }

                    if (Model.isWholeDocumentWrapped())
                    {
                        waitForScroll.TrySetResult(false);
                    }
                }
            };

            PropertyChanged += wholeHeightChanged;
            bool scrollReached = await waitForScroll.Task;
            PropertyChanged -= wholeHeightChanged;
            return scrollReached;
        }

        /// <summary>
        /// Restores a saved view: waits for some layout, applies zoom, waits for the target scroll,
        /// restores the selection, then scrolls there or to the bottom when the document never grew
        /// that tall.
        /// </summary>
        public virtual async Task LoadFromStateAsync(BasePresenterViewModelState state)
        {
            await WaitForScrollAsync(10);
            SetZoom(state._zoom, null);
            bool scrollReached = await WaitForScrollAsync(state._scroll.Y);
            _model.getEditorView().goTo(state._staticPos, state._movingPos);
            if (scrollReached)
            {
                Scroll = state._scroll;
            }
            else
            {
                ScrollToBottom();
            }
        }

        protected virtual void SaveInState(BasePresenterViewModelState state)
        {
            state._scroll = Scroll;
            state._zoom = ZoomScale;
            state._staticPos = _model.getEditorView().getStaticCursor().getTextPos();
            state._movingPos = _model.getEditorView().getMovingCursor().getTextPos();
            state._inPageView = false;
        }

        protected virtual BasePresenterViewModelState CreateState()
        {
            return new BasePresenterViewModelState();
        }

        internal void UpdateDebugInfo()
        {
            NotifyPropertyChanged("TheCursorDebugString");
        }

        /// <summary>
        /// While a header or footer is edited, graphics can be hit only in header and footer areas;
        /// otherwise only in the main text.
        /// </summary>
        protected quarefen.wordbe.HitGraphicAreasVector GetValidHitGraphicAreas()
        {
            if (IsEditingHeaderFooter())
            {
                return new quarefen.wordbe.HitGraphicAreasVector() { quarefen.wordbe.HitGraphicArea.HEADER_AREA, quarefen.wordbe.HitGraphicArea.FOOTER_AREA };
            }

            return new quarefen.wordbe.HitGraphicAreasVector() { quarefen.wordbe.HitGraphicArea.MAIN_TEXT_AREA };
        }

        /// <summary>
        /// Gesture state read and written by OnMouseBDown, MouseMoveSelection and OnMouseBUpImpl,
        /// and by the drag-and-drop methods.
        /// </summary>
        public class MouseClickStatus
        {
            public bool MouseDown { get; set; }

            public bool HasSelectionOnMouseDown { get; set; }

            public int MouseDownCount { get; set; }

            /// <summary>
            /// Null once the start cursor is placed, which switches MouseMoveSelection to following
            /// the pointer.
            /// </summary>
            public Point? MouseDownPosition { get; set; }

            public quarefen.wordbe.Cursor MouseDownStartCursor { get; set; }

            public bool DragDropSource { get; set; }

            public quarefen.wordbe.Selection DragDropSourceSelection { get; set; }

            public bool SubDocumentSelected { get; set; }

            public bool ConvertedFromStylus { get; set; }

            public MouseButton MouseButton { get; set; }

            /// <summary>
            /// Leaves MouseButton and the drag-and-drop fields unchanged.
            /// </summary>
            public void ResetStatus()
            {
                MouseDown = false;
                MouseDownCount = 0;
                MouseDownStartCursor = null;
                MouseDownPosition = null;
                HasSelectionOnMouseDown = false;
                SubDocumentSelected = false;
                ConvertedFromStylus = false;
            }

            public void ResetDragStatus()
            {
                DragDropSource = false;
                DragDropSourceSelection = null;
            }
        }
    }
}
