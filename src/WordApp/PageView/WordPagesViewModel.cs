/*
 * Presents a paged document as a WPF view model. A native pages presentation, set by load,
 * supplies the page count, the visible and cached page ranges, page rectangles and comment data,
 * and this class turns them into bindable properties, navigation commands and per-page view
 * models. Callbacks from the native side arrive through the nested delegate and drive
 * updateScroll, RefreshRect and the refresh methods, which recompute page numbers, balloon and
 * comment highlighting and header/footer overlays. Editing of headers, footers, notes and text
 * boxes is started and stopped here, and a header/footer mode changes how mouse input and graphic
 * selection behave. The class also serves as a list and spatial source: eleven fixed overlay view
 * models come first, then the cached pages.
 */
using quarefen.wordbe;
using MiraLor;
using MiraLor.Utils;
using OfficeSuite.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.Dialogs;
using WordApp.Sidebars.Comments;
using WordApp.SubDocumentViews;
using WordApp.Utils;
using static WordApp.Views.ZoomableCanvas;
using WordApp.WebView;
using WordBE = quarefen.wordbe;
using Cursor = quarefen.wordbe.Cursor;

namespace WordApp.PageView
{
    public class WordPagesViewModel : WordTextInRectsViewModel, IList, ISpatialItemsSource
    {
        #region Fields
        /// <summary>
        /// Public name of the CurrentPage property, raised with every change of the current page so
        /// bindings re-read the one-based page number.
        /// </summary>
        public readonly static string CurrentPageProperty = "CurrentPage";
        /// <summary>
        /// Used both as a property name for change notifications and as the localization key whose
        /// format string NumPagesStatus fills in.
        /// </summary>
        private const string NumPagesStatusProperty = "NumPagesStatus";

        /// <summary>
        /// Rectangle of the current page in device-independent units, recomputed on every
        /// CurrentPageIdx assignment.
        /// </summary>
        private Rect _currentPageRect = new Rect();

        private const string FirstVisiblePageProperty = "FirstVisiblePage";
        private const string LastVisiblePageProperty = "LastVisiblePage";
        private bool _hasBalloons;
        private CommentInfo _selectedCommentInfo = null;
        private bool _hasComments;
        internal const string ExtentProperty = "Extent";
        private PagesPresentationDelegate _pagesDelegate;
        private WBEPagesPresentation _pagesModel;
        /// <summary>
        /// Zero-based page indexes of the first and last visible pages, copied from the pages model
        /// in UpdateNumPages; many loops in this class run from the first to the last one
        /// inclusive.
        /// </summary>
        private int _firstVisiblePage;
        private int _lastVisiblePage;
        /// <summary>
        /// Zero-based pages of the next and previous header/footer that differs from the one being
        /// edited; filled by LoadPrevNextHeaderFooter and compared with _currentPageHF to enable
        /// the previous/next buttons.
        /// </summary>
        private int _nextPageHF;
        private int _prevPageHF;
        /// <summary>
        /// Comment under the mouse pointer while hovering; it is added to its page's balloon list
        /// on each highlight pass so hover feedback shows even when the comment is not part of the
        /// selection.
        /// </summary>
        private CommentInfo _hoverComment;
        /// <summary>
        /// Last zoom kind applied; saved into the view state and replayed by LoadFromStateAsync
        /// when it is not unspecified.
        /// </summary>
        private ZoomType _zoomType;
        private WordThreadedCommentsViewModel _threadedCommentsViewModel;
        private CommentIndicatorsManager _commentIndicatorsManager;
        private Visibility _visibleComments = Visibility.Collapsed;
        /// <summary>
        /// Id of the comment selected through a balloon, or -1 when none; it decides whether
        /// highlightCommentInfoAndSelection turns on HasBalloons or HasComments.
        /// </summary>
        private int _selectedCommentId = -1;
        /// <summary>
        /// Starts at -1, which no real page index matches, so the first call of
        /// UpdatePropertiesViewModelsAsync always runs the full properties load.
        /// </summary>
        private int _lastPageThatHadPropertiesLoaded = -1;
        /// <summary>
        /// Eleven slots filled in the constructor; their order is the index order used by the
        /// indexer and by Query, where page i is exposed at index i + 11.
        /// </summary>
        private readonly object[] FixedViewModels = new object[11];
        /// <summary>
        /// Single listener shared by the threaded comments view model and the comment indicators
        /// manager; both attach to it when created and detach from it in closeDocument.
        /// </summary>
        public CommentsManagerListener CommentsManagerListener { get; } = new CommentsManagerListener();

        #endregion

        #region Constructors
        /// <summary>
        /// Builds the native delegate and the view manager before anything can load a document,
        /// fills the fixed overlay slots and wires the ink editor to this class's callbacks.
        /// </summary>
        public WordPagesViewModel(WordDocumentViewModel documentVM)
            : base(documentVM, new MainTextPageViewCommands())
        {
            // The delegate is created here but only handed to the native side in load, when the
            // pages presentation is created with it.
            _pagesDelegate = new PagesPresentationDelegate(this);

            wordViewManager = new WordViewManager(this);

            // Slot order matters: index 0 is the cursor overlay and index 10 the table of contents
            // holder; the indexer returns these for indexes below FixedViewModels.Length.
            int i = 0;
            FixedViewModels[i++] = CursorViewModel;
            FixedViewModels[i++] = TouchSelectionViewModel;
            FixedViewModels[i++] = SelectedGraphic;
            FixedViewModels[i++] = SelectedTableBorder;
            FixedViewModels[i++] = FreeHandDrawing;
            FixedViewModels[i++] = SubDocumentEditInfo;
            FixedViewModels[i++] = InsertShapeVM;
            FixedViewModels[i++] = AutoCorrectViewModel;
            FixedViewModels[i++] = LinkedTextBoxesHolder;
            FixedViewModels[i++] = TableSelectionVM;
            FixedViewModels[i++] = TableOfContentsHolder;

            // The ink view model reads the target page lazily through a lambda, so each stroke
            // goes to whatever CurrentPageIdx holds at that moment, which PrepareForInkDraw
            // updates from the click point.
            ShapeInkEditor = new TextEditing.InkViewModel(GetInkEditor,
                () => CurrentPageIdx,
                SelectObjects,
                WillBeginInking,
                WillBeginErasing,
                null);
        }

        /// <summary>
        /// Wraps the native ink editor handle in a managed InkEditor; returns null when no model is
        /// loaded or the model has no ink editor.
        /// </summary>
        private DocumentLibrary.InkEditor GetInkEditor()
        {
            var inkEditor = Model?.getInkEditor();
            if (inkEditor != null)
                return new DocumentLibrary.InkEditor(SWIGTYPE_p_quarefen__word__WordInkEditor.getCPtr(inkEditor).Handle, false);
            return null;
        }

        /// <summary>
        /// Called by the ink view model when the user switches back to selecting objects; ends any
        /// ink or sub-document work first so the mode change starts from a quiet state.
        /// </summary>
        private void SelectObjects()
        {
            StopAllEditing();
            IsInInkMode = false;
        }

        /// <summary>
        /// Inking and erasing both leave text editing and set ink mode; CanEditGraphic refuses
        /// graphic editing while IsInInkMode is true.
        /// </summary>
        private void WillBeginInking()
        {
            StopAllEditing();
            IsInInkMode = true;
        }

        private void WillBeginErasing()
        {
            StopAllEditing();
            IsInInkMode = true;
        }

        /// <summary>
        /// Ends an active ink stroke, leaves erase mode and stops editing any sub-document, in that
        /// order; StopEditSubDocument is passed false.
        /// </summary>
        private void StopAllEditing()
        {
            if (ShapeInkEditor?.IsInking ?? false)
                ShapeInkEditor?.EndInking();

            ShapeInkEditor?.StopInkErasingMode();
            StopEditSubDocument(false);
        }
        #endregion

        #region Private Properties
        /// <summary>
        /// Handles sub-document editing requests from the native side, such as bookmark jumps and
        /// forced hits; see the nested WordViewManager.
        /// </summary>
        private WordViewManager wordViewManager { get; set; } = null;

        /// <summary>
        /// Keeps this class and the base class on the same presentation: assigning a new pages
        /// model also assigns TextRectsModel, so base code that draws rects works on the object
        /// this class queries.
        /// </summary>
        private WBEPagesPresentation PagesModel
        {
            get
            {
                return _pagesModel;
            }
            set
            {
                if (_pagesModel != value)
                {
                    _pagesModel = value;
                    TextRectsModel = value;
                }
            }
        }

        #endregion

        #region Public Properties

        #region INotifyPropertyChanged
        /// <summary>
        /// Formats the localized status text with the one-based page shown as current and the
        /// stored page count; for example, with ActualCurrentPage 4 and 12 pages the arguments are
        /// 5 and 12. The setter does nothing.
        /// </summary>
        public string NumPagesStatus
        {
            get
            {
                int currentPage = ActualCurrentPage() + 1;
                return string.Format(LocalizersRegistry.Localize(NumPagesStatusProperty), currentPage, _numPages);
            }
            set
            {

            }
        }
        private int _numPages;
        /// <summary>
        /// Total page count as shown; UpdateNumPages only lets it shrink once the whole document is
        /// wrapped, so the status text does not jump while layout is still in progress.
        /// </summary>
        public int NumPages
        {
            get
            {
                return _numPages;
            }
            set
            {
                if (_numPages != value)
                {
                    _numPages = value;
                    NotifyPropertyChanged("NumPages");
                    NotifyPropertyChanged(NumPagesStatusProperty);
                }
            }
        }
        private int _numValidPages;
        /// <summary>
        /// Page count reported by the model on the last update, always taken as is; navigation
        /// bounds and the dialog page count use this value.
        /// </summary>
        public int NumValidPages
        {
            get
            {
                return _numValidPages;
            }
            set
            {
                if (_numValidPages != value)
                {
                    _numValidPages = value;
                    NotifyPropertyChanged("NumValidPages");
                }
            }
        }

        /// <summary>
        /// Zero-based index behind the one-based CurrentPage property; SetCurrentPage writes it
        /// directly without navigating.
        /// </summary>
        private int _currentPage = 1;

        /// <summary>
        /// One-based page number. The setter accepts only values from 1 to NumValidPages that
        /// differ from the current one: setting 3 with 5 valid pages stores 2, jumps to page index
        /// 2, makes it the first visible page and notifies; setting 0 or 6 is ignored.
        /// </summary>
        public int CurrentPage
        {
            get
            {
                return _currentPage + 1;
            }
            set
            {
                if (_currentPage + 1 != value && value >= 1 && value <= NumValidPages)
                {
                    _currentPage = value - 1;
                    int pageIdx = _currentPage;
                    GoToPage(pageIdx);
                    FirstVisiblePage = pageIdx;
                    NotifyPropertyChanged(CurrentPageProperty);
                }
            }
        }
        
        public Rect CurrentPageRect
        {
            get
            {
                return _currentPageRect;
            }
            set
            {
                if (!_currentPageRect.Equals(value))
                {
                    _currentPageRect = value;
                    NotifyPropertyChanged("CurrentPageRect");
                }
            }
        }

        /// <summary>
        /// Page view always allows inserting ink.
        /// </summary>
        public override bool CanInsertInk()
        {
            return true;
        }
        /// <summary>
        /// Derives the current page from the selection: the page of the selected graphic when one
        /// is selected, otherwise the page of the moving cursor. Assigning CurrentPageIdx then
        /// recomputes CurrentPageRect.
        /// </summary>
        public void UpdateCurrentPageRect()
        {
            if (Model == null) return;
            var ev = Model.getEditorView();
            int oldPos = -1;

            if (ev.isSelectedGraphic())
                oldPos = ev.getSelectedGraphicPageIdx();
            else
                oldPos = ev.getMovingCursor().getPageIdx();

            CurrentPageIdx = oldPos;
        }

        private int _currentPageIdx = -1;
        /// <summary>
        /// Takes a zero-based index and updates _currentPage without scrolling, unlike the
        /// CurrentPage setter; notifies both the page and the status text.
        /// </summary>
        private void SetCurrentPage(int newValue)
        {
            if (_currentPage != newValue)
            {
                _currentPage = newValue;
                NotifyPropertyChanged(CurrentPageProperty);
                NotifyPropertyChanged(NumPagesStatusProperty);
            }
        }
        /// <summary>
        /// Zero-based page used by the ink editor and the selected graphic; -1 until a page has
        /// been set.
        /// </summary>
        public int CurrentPageIdx
        {
            get
            {
                return _currentPageIdx;
            }
            set
            {
                // The rectangle is recomputed on every assignment, even if the index does not
                // change, because the page may have moved in the view since the last call.
                CurrentPageRect = pixelsAndIPs.pixelsToIP(PageRectInPixels(value));
                SetProperty(ref _currentPageIdx, value,
                    () =>
                    {
                        // Keeps the selected graphic on the same page as the current page index.
                        SelectedGraphic.PageIdx = value;
                        NotifyPropertyChanged("CurrentPageWidthPx");
                    });
            }
        }

        /// <summary>
        /// Changing the first visible page also refreshes the status text, because
        /// ActualCurrentPage falls back to this page.
        /// </summary>
        public int FirstVisiblePage
        {
            get
            {
                return _firstVisiblePage;
            }
            set
            {
                if (_firstVisiblePage != value)
                {
                    _firstVisiblePage = value;
                    NotifyPropertyChanged(FirstVisiblePageProperty);
                    NotifyPropertyChanged(NumPagesStatusProperty);
                }
            }
        }
        public int LastVisiblePage
        {
            get
            {
                return _lastVisiblePage;
            }
            set
            {
                if (_lastVisiblePage != value)
                {
                    _lastVisiblePage = value;
                    NotifyPropertyChanged(LastVisiblePageProperty);
                }
            }
        }

        /// <summary>
        /// If none, we should force the status bar to track/untrack changes.
        /// We use track changes from the balloon pane as a hack to work this.
        /// </summary>
        public override bool HasTrackedChangesInSelection
        {
            get { return HasBalloons; }
        }

        /// <summary>
        /// Only set through HasBalloons, which maps true to Visible and false to Collapsed.
        /// </summary>
        public Visibility VisibleBalloons
        {
            get { return _visibleBalloons; }

            protected set
            {
                if (_visibleBalloons != value)
                {
                    _visibleBalloons = value;
                    NotifyPropertyChanged("VisibleBalloons");
                }
            }
        }
        /// <summary>
        /// Turned off at the start of each highlight pass in handleHitCommentBalloonHighlight and
        /// turned on again when a tracked change or a revision comment is found; also drives
        /// HasTrackedChangesInSelection.
        /// </summary>
        public bool HasBalloons
        {
            get { return _hasBalloons; }
            set
            {
                if (_hasBalloons != value)
                {
                    _hasBalloons = value;

                    VisibleBalloons = _hasBalloons ? Visibility.Visible : Visibility.Collapsed;

                    //refresh the width AFTER the visibility is collapsed otherwise
                    //it won't do the trick
                    NotifyPropertyChanged("HasBalloons");
                    NotifyPropertyChanged("BalloonsPaneWidthTw");
                    NotifyPropertyChanged(nameof(HasTrackedChangesInSelection));
                }
            }
        }
        private Visibility _visibleBalloons = Visibility.Collapsed;

        public override Visibility VisibleComments
        {
            get { return _visibleComments; }

            set
            {
                if (_visibleComments != value)
                {
                    _visibleComments = value;
                    NotifyPropertyChanged("VisibleComments");
                }
            }
        }

        public double BalloonsPaneWidthTw
        {
            // Width is 3600 while balloons are present and 0 otherwise; the setter ignores the
            // value and only raises the change notification.
            get { return _hasBalloons ? 3600 : 0; }
            set
            {
                NotifyPropertyChanged("BalloonsPaneWidthTw");
            }
        }
        /// <summary>
        /// Written only by the class itself and raises no notification; the class reads the backing
        /// field directly.
        /// </summary>
        public CommentInfo SelectedCommentInfo
        {
            get
            {
                return _selectedCommentInfo;
            }
            private set
            {
                _selectedCommentInfo = value;
            }
        }

        /// <summary>
        /// Turning comments off also clears the selected comment id to -1, so the next highlight
        /// pass treats no comment as selected.
        /// </summary>
        public bool HasComments
        {
            get { return _hasComments; }
            set
            {
                if (_hasComments != value)
                {
                    _hasComments = value;

                    if (!_hasComments)
                    {
                        _selectedCommentId = -1;
                    }
                    VisibleComments = _hasComments ? Visibility.Visible : Visibility.Collapsed;
                    NotifyPropertyChanged("HasComments");
                }
            }
        }

        private int _currentPageHF;
        /// <summary>
        /// Despite the name, only checks that no table is selected.
        /// </summary>
        public bool IsInPageMainTextAndNotInTable
        {
            get
            {
                return !HasTableSelected;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Base icon width before DPI scaling, used for watermark previews.
        /// </summary>
        private int _watermarkIconWidth = 96;

        private int WatermarkIconWidth
        {
            get
            {
                // Scales the base width by the current DPI factor and truncates; with a factor of
                // 1.5 the width is 144.
                return (int)(_watermarkIconWidth * UIHelper.GetCurrentDPIScaleFactor());
            }
        }

        /// <summary>
        /// Picks the zero-based page that should count as current. For a plain caret it uses the
        /// caret's page only if the caret's center lies vertically inside the viewport, else the
        /// first visible page. For a range, with visible pages 3 to 5: ends on pages 1 and 2 give
        /// 3, ends on 6 and 8 give 5, start 2 and end 4 give 4, and start 4 and end 7 give the
        /// start page 4.
        /// </summary>
        private int ActualCurrentPage()
        {
            int pageIdx = FirstVisiblePage;

            if (CursorViewModel.Selection.IsCursor() && TheCursor != null)
            {
                // The caret rectangle and the viewport are compared in whole-view coordinates, so
                // a caret scrolled off-screen does not pull the status to its page.
                if (CursorViewModel.CursorRectInWholeView.Center().Y > Viewport.Top)
                {
                    if (CursorViewModel.CursorRectInWholeView.Center().Y < Viewport.Bottom)
                    {
                        pageIdx = TheCursor.getPageIdx();
                    }
                }
            }
            else if (Model != null)
            {

                var ev = Model.getEditorView();
                var startCursor = ev.getStaticCursor();
                int startVisitedPosition = startCursor.getPageIdx();

                var endCursor = ev.getMovingCursor();
                int endVisitedPosition = endCursor.getPageIdx();

                // Whole selection lies above the visible pages, so the first visible page is
                // current.
                if (Math.Max(startVisitedPosition, endVisitedPosition) < FirstVisiblePage)
                {
                    pageIdx = FirstVisiblePage;
                }
                else if (LastVisiblePage < Math.Min(endVisitedPosition, startVisitedPosition))
                {
                    pageIdx = LastVisiblePage;
                }
                else if (endVisitedPosition >= FirstVisiblePage && endVisitedPosition <= LastVisiblePage)
                {
                    pageIdx = endVisitedPosition;
                }
                else
                {
                    pageIdx = startVisitedPosition;
                }

            }

            return pageIdx;
        }
        #endregion

        #region Command Methods

        #region Navigation commands

        /// <summary>
        /// Jumps to page 1; the CurrentPage setter ignores this when already there.
        /// </summary>
        public void NavigationCommandsFirstPage()
        {
            CurrentPage = 1;
        }

        public void NavigationCommandsLastPage()
        {
            CurrentPage = NumValidPages;
        }

        /// <summary>
        /// ActualCurrentPage is zero-based, so +1 gives the shown page and +2 the next one: index 4
        /// (page 5) sets CurrentPage to 6. On the last page the setter rejects the value and
        /// nothing happens.
        /// </summary>
        public void NavigationCommandsNextPage()
        {
            CurrentPage = ActualCurrentPage() + 2;
        }
        private bool CanNavigateNextPage()
        {
            return CurrentPage < NumValidPages;
        }
        private bool CanNavigatePreviousPage()
        {
            return CurrentPage > 1;
        }
        /// <summary>
        /// ActualCurrentPage is zero-based, so its value is already the one-based number of the
        /// previous page: index 4 (page 5) sets CurrentPage to 4. On page 1 this is 0 and the
        /// setter ignores it.
        /// </summary>
        public void NavigationCommandsPreviousPage()
        {
            CurrentPage = ActualCurrentPage();
        }

        /// <summary>
        /// Shows the go-to-page dialog preset with the one-based current page and the valid page
        /// count. While a header or footer is being edited, the chosen page opens the same kind of
        /// sub-document on that page instead of scrolling the main text.
        /// </summary>
        public void GoToPageDlg()
        {
            GotoPageDialog dlg = new WordApp.Dialogs.GotoPageDialog();

            dlg.PageNumber = ActualCurrentPage() + 1;
            dlg.PageCount = NumValidPages;

            if (dlg.ShowDialog() == true)
            {
                if (IsEditingHeaderFooterMode)
                {
                    // The active editor's text id decides whether the header or the footer of the
                    // target page is opened.
                    bool forHeader = DocumentViewModel?.ActiveEditingViewModel?.DocumentTextId == DocumentEditorTextId.header;
                    StartEditHeaderFooter(dlg.PageNumber - 1, forHeader);
                }
                else
                {
                    CurrentPage = dlg.PageNumber;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns null when the page's view model is not cached or is not a PageViewModel.
        /// </summary>
        internal PageViewModel getPageVM(int pageIndx)
        {
            return getRectVM(pageIndx) as PageViewModel;
        }

        /// <summary>
        /// Inserts a shape on the page under the click point. The drag rectangle arrives in
        /// viewport device-independent units, is converted to pixels and then shifted by the page's
        /// top-left corner so the model receives coordinates relative to that page.
        /// </summary>
        public override void insertShape(ShapeType shapeType, HitGraphicArea hitGraphicArea, Point shapeStartClickPos, Rect rectInViewPort)
        {
            int pageIdx = _pagesModel.getPageIdxByViewportPoint((float)shapeStartClickPos.X, (float)shapeStartClickPos.Y);
            Rect insertRectInPixels = pixelsAndIPs.ipToPixels(rectInViewPort);
            Rect pageRectInPixels = PageRectInPixels(pageIdx);
            insertRectInPixels.Offset(-pageRectInPixels.TopLeft.X, -pageRectInPixels.TopLeft.Y);

            PagesModel.insertShape(shapeType, pageIdx, hitGraphicArea, insertRectInPixels, InsertShapeVM.FlipX, InsertShapeVM.FlipY);
        }
        #endregion

        #region ICommand
        #region NavigatePage
        /// <summary>
        /// Each access builds a new command. First is enabled under the same condition as Previous,
        /// and Last under the same condition as Next, because both just need a page on that side.
        /// </summary>
        public ICommand NavigatePageFirst
        {
            get
            {
                return new DelegateCommand(arg => NavigationCommandsFirstPage(),
                    canExecuteArg => CanNavigatePreviousPage());
            }
        }
        public ICommand NavigatePageNext
        {
            get
            {
                return new DelegateCommand(arg => NavigationCommandsNextPage(),
                    canExecuteArg => CanNavigateNextPage());
            }
        }
        public ICommand NavigatePagePrev
        {
            get
            {
                return new DelegateCommand(arg => NavigationCommandsPreviousPage(),
                    canExecuteArg => CanNavigatePreviousPage());
            }
        }

        public ICommand NavigatePageLast
        {
            get
            {
                return new DelegateCommand(arg => NavigationCommandsLastPage(),
                    canExecuteArg => CanNavigateNextPage());
            }
        }
        #endregion

        /// <summary>
        /// Parses the argument's text as a page number; non-numeric input is ignored and
        /// out-of-range numbers are rejected by the CurrentPage setter.
        /// </summary>
        public ICommand NavigateGoToPage
        {
            get
            {
                return new DelegateCommand((arg) =>
                {
                    int page;
                    if (int.TryParse(arg.ToString(), out page))
                        CurrentPage = page;
                });
            }
        }
        #endregion

        /// <summary>
        /// Converts the cell box around a cursor to twips relative to its page. The box is in
        /// viewport units while the page rectangle is in whole-view units, so the scroll offset is
        /// added back when subtracting the page origin.
        /// </summary>
        protected override Rect GetCursorCellBoxPageTw(Cursor c)
        {
            Rect result = pixelsAndIPs.pixelsToIP(GetCursorCellBoxInViewPort(c));
            int page = GetPageIndexForPosition(result.TopLeft);
            Rect pageRectInIp = pixelsAndIPs.pixelsToIP(_pagesModel.getPageRectInWholeView(page));
            result.Offset(-pageRectInIp.Left + Scroll.X, -pageRectInIp.Top + Scroll.Y);
            return pixelsAndIPs.ipToTwips(result);
        }

        /// <summary>
        /// For a selected graphic the menu opens at the graphic's offset minus scroll, i.e. in
        /// viewport coordinates; otherwise the base placement is used.
        /// </summary>
        internal override Point GetContextMenuPosition()
        {
            if (IsGraphicSelected())
                return new Point(SelectedGraphic.GraphicOffset.X - Scroll.X, SelectedGraphic.GraphicOffset.Y - Scroll.Y);

            return base.GetContextMenuPosition();
        }

        /// <summary>
        /// Returns the visible page whose rectangle contains the viewport point, adding scroll to
        /// get whole-view coordinates. It scans every visible page and keeps the last match; -1
        /// when no visible page contains the point.
        /// </summary>
        protected int GetPageIndexForPosition(Point positionIP)
        {
            int result = -1;
            for (int i = FirstVisiblePage; i <= LastVisiblePage; i++)
            {
                Rect pageRectInIp = pixelsAndIPs.pixelsToIP(PageRectInPixels(i));
                if (pageRectInIp.Contains(new Point(positionIP.X + Scroll.X, positionIP.Y + Scroll.Y)))
                {
                    result = i;
                }
            }

            return result;
        }

        /// <summary>
        /// Free-hand drawing may only start on a visible page; a point in the gap between pages
        /// gives -1 and fails.
        /// </summary>
        public override bool CanStartFreeHandDrawOnPosition(Point position)
        {
            int pageIndex = GetPageIndexForPosition(position);

            return pageIndex >= FirstVisiblePage && pageIndex <= LastVisiblePage;
        }

        /// <summary>
        /// Turns finished strokes into one free-hand drawing. The first stylus point fixes the
        /// page; every point is shifted by the drawing surface's left/top, converted to pixels and
        /// made relative to that page, and the stroke bounds are merged into one pixel rectangle.
        /// </summary>
        public override void EndFreeHandDrawing(FreeHandDrawViewModel model)
        {
            if (model.Strokes != null)
            {
                bool isStrokeFirstPoint = false;
                int pageIndex = -1;
                Rect pageRect = Rect.Empty;
                Rect boundingRect = Rect.Empty;
                WBEDoublePointList freeHandPoints = new WBEDoublePointList();
                foreach (Stroke stroke in model.Strokes)
                {
                    StylusPointCollection stylusPoints = stroke.GetBezierStylusPoints();
                    WBEPointList pointList = new WBEPointList();
                    foreach (StylusPoint stylusPoint in stylusPoints)
                    {
                        Point strokeStartPointInPx = stylusPoint.ToPoint();

                        if (!isStrokeFirstPoint)
                        {
                            isStrokeFirstPoint = true;
                            pageIndex = GetPageIndexForPosition(strokeStartPointInPx);
                            // A first point outside every visible page discards the whole drawing.
                            if (pageIndex == -1)
                            {
                                return;
                            }

                            //we assume the free drawing is on only one page
                            pageRect = PageRectInPixels(pageIndex);
                        }

                        Point strokePointInPx = new Point(strokeStartPointInPx.X + model.Left, strokeStartPointInPx.Y + model.Top);
                        Point strokePointInPixels = pixelsAndIPs.ipToPixels(strokePointInPx);
                        WBEPoint strokeDrawingPoint = new WBEPoint((float)(strokePointInPixels.X - pageRect.X), (float)(strokePointInPixels.Y - pageRect.Y));
                        pointList.Add(strokeDrawingPoint);
                    }

                    Rect strokeBoundingRect = stroke.GetBounds();
                    strokeBoundingRect.X = strokeBoundingRect.X + model.Left;
                    strokeBoundingRect.Y = strokeBoundingRect.Y + model.Top;
                    Rect strokeBoundingRectInPixels = pixelsAndIPs.ipToPixels(strokeBoundingRect);

                    // Rect.Empty cannot be united with meaningfully, so the first stroke's bounds
                    // seed the rectangle and later strokes are merged in.
                    if (boundingRect.IsEmpty)
                    {
                        boundingRect = strokeBoundingRectInPixels;
                    }
                    else
                    {
                        boundingRect.Union(strokeBoundingRectInPixels);
                    }

                    freeHandPoints.Add(pointList);
                }

                if (pageIndex >= FirstVisiblePage && pageIndex <= LastVisiblePage)
                {
                    // Width and height are raised to at least 1 so a single dot or a perfectly
                    // straight stroke still gives a non-empty drawing rectangle.
                    Rect drawingRect = new Rect(boundingRect.X - pageRect.X, boundingRect.Y - pageRect.Y, Math.Max(boundingRect.Width, 1), Math.Max(boundingRect.Height, 1));
                    _pagesModel.insertFreeDrawingWithThemeColor(pageIndex, drawingRect, model.InsertLocation, freeHandPoints, model.FreeDrawStrokeWidthTwips, true);
                }
            }
        }

        /// <summary>
        /// In ink mode, moves CurrentPageIdx to the page hit by the click so the ink view model,
        /// which reads CurrentPageIdx, draws on that page.
        /// </summary>
        public override void PrepareForInkDraw(Point mouseClickPos)
        {
            if (IsInInkMode)
            {
                Point ptInPixelsAndViewport = pixelsAndIPs.ipToPixels(mouseClickPos);
                Cursor hitCursor = Model.getCursorFromViewPoint(ptInPixelsAndViewport.AsWBEPoint());

                CurrentPageIdx = hitCursor.getPageIdx();
            }
        }
        public override void InsertCaption(CaptionEditor captionEditor)
        {
            PagesModel.insertCaption(captionEditor, wordViewManager);
        }
        
        /// <summary>
        /// Header and footer overlays are refreshed before the floating models are sent on, except
        /// when a viewport update is pending and will refresh them anyway.
        /// </summary>
        internal override void UpdateFloatingModels()
        {
            //need to make sure i have updated headers and footers before posting them to client
            if (!_updateViewportPending)
            {
                RefreshCachedPagesHeadersFooters();
            }

            base.UpdateFloatingModels();

        }

        /// <summary>
        /// Applies new header/footer sizes in the model, then at application-idle priority
        /// refreshes the per-page header/footer overlays and the editor bounds, after the layout
        /// change has been processed.
        /// </summary>
        internal void SetHeaderAndFooterPositions(int pageTextPos, int headerPosition, int footerPosition)
        {
            _pagesModel.getEditorView().changeHeaderAndFooterSizeTo(pageTextPos, headerPosition, footerPosition);

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, (System.Action)(() =>
                                          {
                                              RefreshCachedPagesHeadersFooters();
                                              UpdateSubDocumentEditBounds();
                                          })
                );
        }

        /// <summary>
        /// Places the sub-document editor. For a header, the rectangle is stretched up to the page
        /// top and that distance becomes top padding; for a footer, it is stretched down to the
        /// page bottom as bottom padding. Example: page top 100, header top 130, height 40 gives
        /// padding 30 and a rectangle from 100 with height 70.
        /// </summary>
        protected override void UpdateSubDocumentEditBounds()
        {
            if (SubDocumentEditInfo.TextViewModel != null)
            {
                SubDocumentInfo info = _pagesModel.getCurrentEditingSubDocumentInfo();
                Rect rect = GetSubDocumentRectInWholeView(info);

                Thickness paddingForHeaderFooter = new Thickness(0.0);
                if (info.isHeaderFooterSubDocInfo())
                {
                    //need to make sure we make rect encompass part of the content or all of the content
                    PageViewModel pageViewModel = getPageVM((int)info.getPageIndex());

                    if (pageViewModel != null)
                    {
                        Rect pageRect = pageViewModel.rect;

                        Rect headerFooterRect = rect;
                        //make sure that i don't include sub pixel differences

                        headerFooterRect.Height = pixelsAndIPs.roundIpToNearestPixel(headerFooterRect.Height);
                        headerFooterRect.X = pageRect.Left;

                        double upperPadding = 0;
                        double bottomPadding = 0;
                        if (info.isHeaderSubDocInfo())
                        {
                            upperPadding = headerFooterRect.Top - pageRect.Top;
                            // A header lying entirely above the page top gives a non-positive
                            // height, so the editor is left where it was.
                            if ((upperPadding + headerFooterRect.Height) <= 0)
                            {
                                return;
                            }

                            headerFooterRect.Y = pageRect.Top;
                            headerFooterRect.Height = headerFooterRect.Height + upperPadding;
                        }
                        else
                        {
                            // Example: page bottom 1000, footer bottom 960, height 50 gives bottom
                            // padding 40 and height 90.
                            bottomPadding = pageRect.Bottom - headerFooterRect.Bottom;
                            if ((headerFooterRect.Height + bottomPadding) <= 0)
                            {
                                return;
                            }
                            headerFooterRect.Height = headerFooterRect.Height + bottomPadding;
                        }

                        rect = headerFooterRect;
                        paddingForHeaderFooter = new Thickness(0.0, upperPadding, 0.0, bottomPadding);
                    }
                }

                // The rectangle is set before MaxHeight, since CalculateSubDocumentMaxHeight reads
                // the editor's top from RectInWholeView.
                SubDocumentEditInfo.SetRectAndPadding(rect, paddingForHeaderFooter, info.isTbRlSubdocument());
                SubDocumentEditInfo.ContentOffset = pixelsAndIPs.twipsToIP(info.getLeftPadding());
                SubDocumentEditInfo.MaxHeight = CalculateSubDocumentMaxHeight(SubDocumentEditInfo, info);
            }
        }

        /// <summary>
        /// Syncs page counts, the visible range and the current page from the model. NumPages only
        /// shrinks once the whole document is wrapped: with 10 shown and 8 reported mid-layout,
        /// NumPages stays 10 while NumValidPages becomes 8.
        /// </summary>
        protected void UpdateNumPages()
        {
            var newNumPages = _pagesModel.getPageCount();
            if (_pagesModel.isWholeDocumentWrapped() || newNumPages > NumPages)
                NumPages = newNumPages;

            NumValidPages = newNumPages;

            var firstvisible = _pagesModel.getFirstVisiblePage();
            var lastvisible = _pagesModel.getLastVisiblePage();
            // A changed visible range re-runs selection handling, which re-highlights balloons
            // over the cached pages and recomputes the current page rectangle.
            if (FirstVisiblePage != firstvisible || LastVisiblePage != lastvisible)
            {
                FirstVisiblePage = firstvisible;
                LastVisiblePage = lastvisible;

                UpdateSelection(false);
            }

            SetCurrentPage(ActualCurrentPage());

            //Used to determine whether the commands accessible by INavigation interface should be updated or not
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Handles the native scroll callback. The flag bits are tested one by one: bit 8 marks
        /// wrapping, 2 a size change and 4 an extent change; zero flags or no model does nothing.
        /// Visible rects are updated first, and cached rect positions are refreshed only when those
        /// rects did not already change.
        /// </summary>
        protected override void updateScroll(uint flags)
        {
            if (flags == 0u || _pagesModel == null)
            {
                return;
            }

            bool wasWrapped = false;
            if ((flags & 8u) != 0u)
            {
                wasWrapped = true;
            }
            bool notifySizeChanged = (flags & 2u) != 0u;
            bool notifyExtentChanged = (flags & 4u) != 0u;

            bool pageRectsChanged = updateVisibleRects();

            if (!pageRectsChanged && (wasWrapped || notifySizeChanged))
                refreshCachedRectsPositions();

            base.updateScroll(flags);

            // Extent listeners are told after the base update so they read the new size.
            if (notifyExtentChanged | notifySizeChanged)
            {
                NotifyPropertyChanged(ExtentProperty);
                ExtentChanged?.Invoke(this, null);
            }

            // Spatial consumers re-query items only when page rects changed or wrapping happened.
            if ((pageRectsChanged || wasWrapped) && QueryInvalidated != null)
                QueryInvalidated(this, null);
        }

        /// <summary>
        /// After the base redraws page tiles, the balloons for those pages are rebuilt with forced
        /// update so they match the new tiles.
        /// </summary>
        protected override void RefreshRectTiles(uint fromRect, uint toRect, bool thumbs)
        {
            base.RefreshRectTiles(fromRect, toRect, thumbs);

            handleHitCommentBalloonHighlight((int)fromRect, (int)toRect, true);
        }

        /// <summary>
        /// Each overlay refresh also re-syncs page counts and redraws simple-markup track-change
        /// marks for the same page range.
        /// </summary>
        protected override void RefreshRectSelectionOverlay(int fromPage, int toPage)
        {
            base.RefreshRectSelectionOverlay(fromPage, toPage);

            UpdateNumPages();
            RefreshPageSimpleTrackChanges(fromPage, toPage);
        }

        /// <summary>
        /// Skipped while the document cannot run commands. Only cached pages are updated, and a
        /// failure on one page is swallowed so the remaining pages are still drawn.
        /// </summary>
        private void RefreshPageSimpleTrackChanges(int fromPage, int toPage)
        {
            if (!DocumentViewModel.CanExecuteAnyCommand) return;

            for (int pageIndex = fromPage; pageIndex <= toPage; pageIndex++)
            {
                TextInRectViewModel textInRectViewModel = null;
                if (_cachedRects.TryGetValue(pageIndex, out textInRectViewModel))
                {
                    try
                    {
                        PageViewModel pvm = textInRectViewModel as PageViewModel;
                        RectFVector rectVec = _pagesModel.getTrackChangesSimpleMarkupRectsForPage(pageIndex);
                        pvm.UpdateSimpleTrackChangeView(rectVec, pixelsAndIPs.pixelsToIP);
                    }
                    catch (Exception) { }
                }
            }

            UpdateNumPages();
        }

        public bool isShowingTrackChangesSimpleMarkup()
        {
            return _pagesModel.isShowingTrackChangesSimpleMarkup();
        }

        /// <summary>
        /// Creates the native pages presentation with this class's delegate and display resolution;
        /// most members use the pages model without null checks, so this runs before them. The
        /// comments manager is taken from the new presentation.
        /// </summary>
        public void load(WBEWordDocument document)
        {
            PagesModel = document.createPagesPresentation(_pagesDelegate, displayPixelsPerInch);
            LoadCommentsManager();
        }

        private void LoadCommentsManager()
        {
            CommentsManager = PagesModel.getCommentsManager();
        }

        /// <summary>
        /// Clearing the selected comment makes the following highlight pass fall back to the
        /// selection-based path over all cached pages.
        /// </summary>
        protected override void UpdateSelection(bool selectionInViewChanged)
        {
            base.UpdateSelection(selectionInViewChanged);

            _selectedCommentInfo = null;

            int firstCachedPage = _pagesModel.getFirstCachedPage();
            int lastCachedPage = _pagesModel.getLastCachedPage();
            handleHitCommentBalloonHighlight(firstCachedPage, lastCachedPage, true);
            NotifyPropertyChanged(NumPagesStatusProperty);
            UpdateCurrentPageRect();
        }

        protected override void UpdateSelectedGraphic(Cursor grCursor, bool focusCursor, bool notifyChanged)
        {
            base.UpdateSelectedGraphic(grCursor, focusCursor, notifyChanged);
            UpdateCurrentPageRect();
        }
        /// <summary>
        /// Resets balloons on every visible page except excludePage; the default -1 matches no
        /// page, so all are reset.
        /// </summary>
        public void ResetBalloons(int excludePage = -1)
        {
            int firstPage = _pagesModel.getFirstVisibleRect();
            int lastPage = _pagesModel.getLastVisibleRect();
            for (int page = firstPage; page <= lastPage; page++)
            {
                if (excludePage != page)
                {
                    var pageVM = getPageVM(page);
                    pageVM?.ResetBalloons();
                }
            }
        }

        //DOCUMENTS-3294: separate function to iteratively update layers in order to
        //reduce the computation cost for temporary comment threads
        private void updateLayer(int pageIndx, CommentInfoVector comments, bool forceUpdate)
        {
            PageViewModel pvm = getPageVM(pageIndx);
            pvm?.UpdateCommentBalloon(comments, pixelsAndIPs, forceUpdate);
        }

        /// <summary>
        /// Highlights a comment and the currently selected one on the visible pages. When both fall
        /// on the same page they are drawn in one update; otherwise each page gets its own. As
        /// called from handleHitCommentBalloonHighlight, commentInfo is the selected comment
        /// itself, so the final else branch runs.
        /// </summary>
        private void highlightCommentInfoAndSelection(CommentInfo commentInfo)
        {
            int commentInfoPageIdx = -1;

            int firstPage = _pagesModel.getFirstVisiblePage();
            int lastPage = _pagesModel.getLastVisiblePage();
            //only adding annotation for occupied pages
            CommentInfoVector vector = new CommentInfoVector();
            if (commentInfo != null)
            {
                int commentInfoRefTextPos = commentInfo.getRefTextPos();
                commentInfo.getCommentEndTextPos();
                commentInfoPageIdx = _pagesModel.getPageForTextOffset(commentInfoRefTextPos);

                // Comments on pages outside the visible range are not added to the vector.
                if (commentInfoPageIdx >= firstPage && commentInfoPageIdx <= lastPage)
                {
                    vector.Add(commentInfo);
                }
            }

            if (_selectedCommentInfo != null && _selectedCommentInfo != commentInfo)
            {
                int selectedCommentInfoRefPosTextOffset = _selectedCommentInfo.getRefTextPos();
                int selectedCommentPageIndx = _pagesModel.getPageForTextOffset(selectedCommentInfoRefPosTextOffset);

                if (selectedCommentPageIndx >= firstPage && selectedCommentPageIndx <= lastPage)
                {
                    // Other pages are reset first so only the selected comment's page keeps
                    // balloons.
                    ResetBalloons(selectedCommentPageIndx);

                    if (selectedCommentPageIndx == commentInfoPageIdx)
                    {
                        vector.Add(_selectedCommentInfo);
                    }
                    else
                    {
                        CommentInfoVector selVector = new CommentInfoVector();
                        selVector.Add(_selectedCommentInfo);
                        updateLayer(selectedCommentPageIndx, selVector, false);
                    }
                }

                if (commentInfoPageIdx >= 0)
                {
                    updateLayer(commentInfoPageIdx, vector, false);
                }

                _selectedCommentId = _selectedCommentInfo.getCommentId();
            }
            else if (commentInfoPageIdx >= 0)
            {
                ResetBalloons(commentInfoPageIdx);
                updateLayer(commentInfoPageIdx, vector, false);
            }

            // A selected id of -1 means no comment was picked, so revision balloons are shown;
            // otherwise the comments pane is shown.
            if (_selectedCommentId < 0)
                HasBalloons = true;
            else
                HasComments = true;
        }

        /// <summary>
        /// Rebuilds balloons for a page range. Without a document it does nothing; with revision
        /// balloons off or a sub-document being edited it clears all balloons. Otherwise both flags
        /// are reset, and the range is drawn either around the selected comment or from the
        /// comments that touch the selection.
        /// </summary>
        private void handleHitCommentBalloonHighlight(int fromPage, int toPage, bool forceUpdate = false)
        {
            var doc = DocumentViewModel.MainWordDocument;
            if (doc == null) return;

            if (!DocumentViewModel.RevisionBalloons ||
                IsEditingSubDocument)
            {
                ResetBalloons();
                return;
            }

            HasBalloons = false;
            HasComments = false;

            int firstIPageVisited = fromPage;
            int lastIPageVisited = toPage;

            // Both ends of the range must be valid page indexes below NumValidPages, or the pass
            // ends with both flags left off.
            if (firstIPageVisited >= 0 && lastIPageVisited >= 0 && firstIPageVisited < NumValidPages && lastIPageVisited < NumValidPages)
            {
                if (_selectedCommentInfo != null)
                {
                    var cinfo = _selectedCommentInfo;
                    highlightCommentInfoAndSelection(cinfo);
                }
                else
                {
                    var editorView = Model.getEditorView();
                    var selection = editorView.getSelection();
                    // The selection-based highlighting runs only in the entire-text tracking mode.
                    if (doc.getVisualizationMode().trackingVisualMode != TrackingVisualMode.entire_text)
                        return;

                    TDTextRange selectionRange = new TDTextRange();
                    if (!selection.isEmpty())
                    {
                        selectionRange = selection.getSelectionRange();
                    }
                    else
                    {
                        int position = Model.getEditorView().getStaticCursor().getTextPos();
                        selectionRange.set(position, position);
                    }

                    int pageForHitBalloon = -1;
                    var hitBalloon = _hoverComment;

                    if (hitBalloon != null)
                    {
                        int commentHitRefPosTextOffset = hitBalloon.getRefTextPos();
                        hitBalloon.getCommentEndTextPos();
                        pageForHitBalloon = _pagesModel.getPageForTextOffset(commentHitRefPosTextOffset);
                    }

                    for (var page = firstIPageVisited; page <= lastIPageVisited; page++)
                    {
                        //Get unselected comments
                        CommentInfoVector commentInfos = _pagesModel.getCommentsForHighlightInRange(selectionRange, page, true);
                        UpdateBalloonStatus(commentInfos);

                        //DOCUMENTS-3612: always update for mouse hover
                        if (pageForHitBalloon == page)
                            commentInfos.Add(hitBalloon);

                        updateLayer(page, commentInfos, forceUpdate);
                    }

                }
            }
        }

        /// <summary>
        /// HasBalloons is set as soon as any comment carries a tracked change type other than none;
        /// it is never cleared here.
        /// </summary>
        private void UpdateBalloonStatus(CommentInfoVector infos)
        {
            if (infos != null)
            {
                for (var index = 0; index < infos.Count; index++)
                {
                    var commentInfo = infos[index];
                    if (commentInfo != null && commentInfo.getChangeType() != TrackedChangeType.none)
                    {
                        HasBalloons = true;
                        break;
                    }
                }
            }
        }

        public override CommentInfo getCommentInfoAtCursor(Cursor cursor)
        {
            // When several comments share the cursor position, the first one found is returned.
            return getCommentInfoAtCursor(cursor, Enumerable.First);
        }

        /// <param name="selector">Customizes which <see cref="CommentInfo"/> gets returned when several comments are found at the given <see cref="Cursor"/></param>
        public CommentInfo getCommentInfoAtCursor(Cursor cursor, Func<IEnumerable<CommentInfo>, CommentInfo> selector)
        {
            // Only comments on visible pages are searched; null when none match.
            var comments = _pagesModel.getCommentsForTextPositionInVisiblePages(cursor.getTextPos());

            if (comments != null && comments.Any())
            {
                return selector(comments);
            }

            return null;
        }

        /// <summary>
        /// The id of the comment selected through a balloon, or -1 when none.
        /// </summary>
        public int GetHitCommentBalloon()
        {
            return _selectedCommentId;
        }


        /// <summary>
        /// Stores the comment as selected, then either opens it in the threaded comments pane
        /// (non-revision comment with startEditText) or moves to its reference text without
        /// scrolling. Passing null clears the selection. The visible pages are redrawn in both
        /// cases.
        /// </summary>
        private bool SelectHitCommentBalloon(CommentInfo cinfo, bool startEditText, double viewX = 0, double viewY = 0)
        {
            _selectedCommentInfo = cinfo;
            bool selectedComment = false;

            if (cinfo != null)
            {
                if (startEditText && !cinfo.isRevisionComment())
                {
                    ThreadedCommentsVM.SelectComment(cinfo);
                }
                else
                {
                    GoToWithoutMakingSelectionVisible(cinfo.getRefTextPos(), cinfo.getRefTextPos() + cinfo.getRefTextLength());
                }
                selectedComment = true;
            }

            //refresh
            handleHitCommentBalloonHighlight(_pagesModel.getFirstVisiblePage(), _pagesModel.getLastVisiblePage());
            return selectedComment;
        }

        /// <summary>
        /// A click selects the comment under the point and clears hover; a move only records the
        /// hovered comment and redraws, and does so only outside sub-document editing. Hover always
        /// returns false.
        /// </summary>
        public override bool SelectHitCommentBalloon(double viewX, double viewY, bool selectCommentBalloon = true)
        {
            CommentInfo info = PagesModel.getCommentInfoFromViewPoint(viewX, viewY);

            if (selectCommentBalloon)
            {
                _hoverComment = null;
                return SelectHitCommentBalloon(info, true, viewX, viewY);
            }
            else
            {
                if (!IsEditingSubDocument)
                {
                    _hoverComment = info;
                    handleHitCommentBalloonHighlight(_pagesModel.getFirstVisiblePage(), _pagesModel.getLastVisiblePage());
                }

                return false;
            }
        }
        /// <summary>
        /// Used by the comment sidebar to go to and select a comment
        /// basic approach is similar to function above
        /// </summary>
        /// <param name="commentId">SelectedComment.Id</param>
        /// <param name="pageIdx">SelectedComment.PageIndex</param>
        public void SelectCommentById(int commentId, int pageIdx)
        {
            // The sidebar is expanded first; the selection moves only when it does not already
            // cover the comment's range, and is then scrolled into view in the background.
            DocumentViewModel.CommentsSidebarExpanded = true;
            var info = PagesModel.getCommentInfoById(commentId, pageIdx);
            if (!IsSameSelection(info.getRefTextPos(), info.getCommentEndTextPos()))
            {
                GoTo(info.getRefTextPos(), info.getCommentEndTextPos(), false);
            }
            MakeSelectionVisibleOnBackground();
        }

        /// <summary>
        /// True only when both selection ends equal the given text positions.
        /// </summary>
        public bool IsSameSelection(int startTextPos, int endTextPos)
        {
            var sel = Model.getSelection();
            return sel.getStartPosition() == startTextPos && sel.getEndPosition() == endTextPos;
        }

        public void ClearSelectedComment()
        {
            SelectHitCommentBalloon(null, false);
        }

        /// <summary>
        /// Balloons are cleared before the pane is toggled so no stale balloons stay on screen; the
        /// document view model's flag follows the new state.
        /// </summary>
        public void showBalloonsPane(bool showBalloonPane)
        {
            ResetBalloons();
            PagesModel.showBalloonsPane(showBalloonPane);
            DocumentViewModel.RevisionBalloons = showBalloonPane;
        }



        public void showOnlyRevisionComments(bool showOnlyRevisionComments)
        {
            PagesModel.setOnlyRevisionCommentsVisible(showOnlyRevisionComments);
        }

        public void getPathForComment(CommentInfo cinfo, Path commentPath)
        {
            PagesModel.getPathForComment(cinfo, commentPath);
        }

        public void getRectangleForComment(CommentInfo cinfo, Path commentPath)
        {
            PagesModel.getRectangleForComment(cinfo, commentPath);
        }

        public void showPageBackground(bool showBackground, bool forPdf)
        {
            PagesModel.showBackground(showBackground, forPdf);
        }
        #endregion

        public void BringShapeForward()
        {
            PagesModel.bringShapeForward();
        }

        public void BringShapeToFront()
        {
            PagesModel.bringShapeToFront();
        }

        public void SendShapeBackward()
        {
            PagesModel.sendShapeBackward();
        }

        public void SendShapeToBack()
        {
            PagesModel.sendShapeToBack();
        }

        public bool CanMoveSelectedGraphicForward()
        {
            return PagesModel.canMoveSelectedGraphicForward();
        }

        public bool CanMoveSelectedGraphicBackward()
        {
            return PagesModel.canMoveSelectedGraphicBackward();
        }

        public void InsertPageNumber(int startingPageNumber, NumberFormatProperty numberFormat, bool continueFromPrev,
            AlignmentProperty alignment, bool insertInHeader)
        {
            _pagesModel.insertPageNumber(startingPageNumber, numberFormat, continueFromPrev, alignment, insertInHeader);
        }

        /// <summary>
        /// Fills the page-number dialog from the current context. Outside a header/footer editor
        /// the header is the default location and the main text is the source; inside one, the
        /// edited kind is used. A start page number of -1 means the numbering continues the
        /// previous section and the dialog shows 1.
        /// </summary>
        public void FetchPageNumberInfo(ref InsertPageNumbersViewModel vm)
        {
            bool forHeader = true;
            vm.FromMainText = true;

            SubDocumentInfo info = _pagesModel.getCurrentEditingSubDocumentInfo();
            if (info != null)
            {
                if (!info.isHeaderFooterSubDocInfo())
                {
                    forHeader = true;
                }
                else
                {
                    forHeader = info.isHeaderSubDocInfo();
                    vm.FromMainText = false;
                }
            }

            Cursor movingCursor = _pagesModel.getEditorView().getMovingCursor();
            int pageIdx = movingCursor.getPageIdx();
            int pageTextOffset = _pagesModel.getPageTextOffset(pageIdx);
            int pageNoSection = _pagesModel.getStartPageNumber(pageTextOffset);

            if (pageNoSection == -1)
            {
                vm.ContinuePreviousSection = true;
                vm.StartingPage = 1;
            }
            else
            {
                vm.StartingPage = pageNoSection;
            }

            vm.SetLocation(forHeader);

            NumberFormatProperty numberFormatProperty = _pagesModel.getPageNumberStyle(pageTextOffset);
            vm.SetNumberFormat(numberFormatProperty);
        }

        /// <summary>
        /// Forces entire-text review mode, opens the comments sidebar and starts a temporary
        /// comment thread.
        /// </summary>
        internal void InsertComment(object a = null)
        {
            DocumentEditorCommands.ReviewRevisionEntireText();//always enforce entire text mode
            DocumentViewModel.CommentsSidebarExpanded = true;
            ThreadedCommentsVM.AddTemporaryThreadCommand?.Execute(null);
        }

        /// <summary>
        /// Only integer comment ids are accepted; hover and selection are cleared afterwards so the
        /// next highlight pass does not refer to the deleted comment.
        /// </summary>
        internal void DeleteComment(object obj)
        {
            if (obj is int)
            {
                int commentId = (int)obj;
                _pagesModel.getEditorView().deleteComment(commentId);
                _hoverComment = null;
                SelectHitCommentBalloon(null, false);
            }
        }

        //could be a problem - view model might not be updated at this point
        public bool CanInsertComment(object a = null) { return !IsCursorInFloatingObject; }
        public bool CanRemoveComment(object a) { return !IsCursorInFloatingObject; }

        /// <summary>
        /// True when either end of the selection lies in a floating object; a missing model or
        /// cursor counts as false.
        /// </summary>
        public bool IsCursorInFloatingObject
        {
            get
            {
                if (_pagesModel?.getSelection()?.getStartCursor()?.isInFloatingObject() == true
                    || _pagesModel?.getSelection()?.getEndCursor()?.isInFloatingObject() == true)
                    return true;
                return false;
            }
        }

        #region IWordEditingView
        /// <summary>
        /// Header/footer mode is cleared before the base returns to the main text.
        /// </summary>
        public override void ReturnToMainTextEdit()
        {
            IsEditingHeaderFooterMode = false;
            base.ReturnToMainTextEdit();
        }

        /// <summary>
        /// Header/footer mode is turned on for headers, footers and their text boxes, and the
        /// neighbouring different header/footer pages are recorded for the previous/next buttons.
        /// </summary>
        public override void StartEditingOfSubDocument(WBEWebPresentation subDocumentPresentation, WebView.WordWebViewModel pendingWebView, SubDocumentInfo subDocInfo)
        {
            if (subDocInfo.isHeaderFooterSubDocInfo() || subDocInfo.isHeaderTextBoxSubDocInfo() || subDocInfo.isFooterTextBoxSubDocInfo())
            {
                IsEditingHeaderFooterMode = true;
                LoadPrevNextHeaderFooter(subDocInfo);
            }
            else
            {
                IsEditingHeaderFooterMode = false;
            }

            base.StartEditingOfSubDocument(subDocumentPresentation, pendingWebView, subDocInfo);
        }

        /// <summary>
        /// Limits the editor to the space between its top and the bottom of its page: top 200 and
        /// page bottom 1100 give 900.
        /// </summary>
        protected override double CalculateSubDocumentMaxHeight(SubDocumentEditViewModel subDocumentEditInfo, SubDocumentInfo subDocInfo)
        {
            double top = subDocumentEditInfo.RectInWholeView.Y;
            uint pageIndex = subDocInfo.getPageIndex();
            Rect pageRect = pixelsAndIPs.pixelsToIP(PageRectInPixels((int)pageIndex));

            double maxHeight = pageRect.Bottom - top;
            return maxHeight;
        }

        /// <summary>
        /// Inserts a note at the cursor and opens its text at the end, with an undo view state
        /// saved afterwards on the UI thread.
        /// </summary>
        internal void InsertFootnote(object obj)
        {
            int notePosition = _pagesModel.getEditorView().insertFootnote();
            StartEditInsertedNote(notePosition);
        }

        internal void InsertEndnote(object obj)
        {
            int notePosition = _pagesModel.getEditorView().insertEndnote();
            StartEditInsertedNote(notePosition);
        }

        internal void StartEditInsertedNote(int notePosition)
        {
            SubDocumentInfo noteSubDocInfo = _pagesModel.getSubdocumentInfoForNoteAtPosition(notePosition);
            StartEditSubDocument(noteSubDocInfo, null, true);

            DocumentViewModel?.postOnUiThread(() =>
            {
                DocumentViewModel?.ActiveEditingViewModel?.SaveRedoViewStateForLastOperation();
            });
        }
        #endregion

        #region headerFooter
        /// <summary>
        /// Converts a point inside a page to viewport coordinates by adding the page origin and
        /// subtracting scroll.
        /// </summary>
        Point PointFromPageToView(int pageIdx, Point ptInPage)
        {
            PageViewModel pvm = getPageVM(pageIdx);
            ptInPage.Offset(pvm.Left, pvm.Top);
            ptInPage.Offset(-Scroll.X, -Scroll.Y); // remove view offset
            return ptInPage;
        }

        /// <summary>
        /// The click point is converted page, then view, then pixels, so the header/footer editor
        /// can place its cursor where the user clicked.
        /// </summary>
        internal void OpenHeaderFooter(object obj)
        {
            OpenHeaderFooterCommandParams param = obj as OpenHeaderFooterCommandParams;
            if (param != null)
            {
                Point ptInPage = param.FromPointInPage;
                Point ptInView = PointFromPageToView(param.HFInfo.PageIdx, ptInPage);
                Point ptInPxInView = pixelsAndIPs.ipToPixels(ptInView);

                StartEditHeaderFooter(param.HFInfo.PageIdx, param.HFInfo.IsForHeader, ptInPxInView);
            }
        }

        /// <summary>
        /// CurrentPage is one-based and StartEditHeaderFooter takes a zero-based index, hence the
        /// -1.
        /// </summary>
        internal void OpenHeader()
        {
            StartEditHeaderFooter(CurrentPage - 1, true);
        }

        internal void OpenHeader(int subDocumentIdx)
        {
            StartEditHeaderFooterByTextDocumentIndex(subDocumentIdx, true);
        }

        internal void OpenFooter()
        {
            StartEditHeaderFooter(CurrentPage - 1, false);
        }
        internal void OpenFooter(int subDocumentIdx)
        {
            StartEditHeaderFooterByTextDocumentIndex(subDocumentIdx, false);
        }

        /// <summary>
        /// Text focus is refused in header/footer mode, while inking or with an erase pending; if
        /// no ink editor exists the null comparisons are false, so focus is refused too.
        /// </summary>
        public override bool ShouldFocusInText
        {
            get
            {
                return !IsEditingHeaderFooterMode && ShapeInkEditor?.IsInking == false && ShapeInkEditor?.PendingEraseInk == false && base.ShouldFocusInText;
            }
        }

        /// <summary>
        /// Scrolling is allowed when not inking or when the left button is up; with no ink editor
        /// only the button state decides.
        /// </summary>
        public override bool IsScrollable => (ShapeInkEditor?.IsInking == false || Mouse.LeftButton == MouseButtonState.Released) && base.IsScrollable;

        /// <summary>
        /// Opens the header or footer of a page, creating it when absent. Nothing happens if that
        /// sub-document is already being edited; otherwise current editing stops, the view goes to
        /// the page and editing starts, with the cursor placed at the given pixel point when one is
        /// passed.
        /// </summary>
        public void StartEditHeaderFooter(int pageIdx, bool isForHeader, Point? ptInPxInView = null)
        {
            WBEPageHeaderFooterInfo info = _pagesModel.getHeaderFooterInfoForPage(pageIdx);

            //if there is no header or footer we create one
            SubDocumentInfo subDoc = isForHeader ? info.headerInfo : info.footerInfo;
            if (!subDoc.getExist())
            {
                subDoc = _pagesModel.createHeaderFooter(pageIdx, isForHeader);
            }

            if (!IsEditingSubDocumentForSubDocInfo(subDoc))
            {
                StopEditSubDocument(false);
                GoToPage(pageIdx);
                StartEditSubDocument(subDoc, ptInPxInView);
            }
        }

        private void StartEditHeaderFooterByTextDocumentIndex(int textDocIdx, bool isForHeader, Point? ptInPxInView = null)
        {
            StartEditHeaderFooter(_pagesModel.getHeaderFooterPageIdxBySubDocumentIndex(textDocIdx), isForHeader, ptInPxInView);
        }

        private void StartEditHeaderFooterByPageTextOffset(int textOffset, bool isForHeader)
        {
            int pageIdx = _pagesModel.getPageForTextOffset(textOffset);
            StartEditHeaderFooter(pageIdx, isForHeader);
        }

        /// <summary>
        /// Editing is stopped before the layout option changes and restarted afterwards on the page
        /// holding the stored text position, so the editor opens on the header/footer as it exists
        /// after the change.
        /// </summary>
        internal void ToggleFirstPageHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            if (info != null)
            {
                StopEditSubDocument(false);
                _pagesModel.getEditorView().toggleFirstPageHeaderFooter(info.PageTextPosition, info.DifferentFirstPage);
                StartEditHeaderFooterByPageTextOffset(info.PageTextPosition, info.IsForHeader);
            }
        }

        internal void ToggleEvenOddPageHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            if (info != null)
            {
                StopEditSubDocument(false);
                _pagesModel.getEditorView().toggleDifferentEvenOddPagesInDocument();
                StartEditHeaderFooterByPageTextOffset(info.PageTextPosition, info.IsForHeader);
            }
        }

        internal bool CanLinkToPrevious(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            return (info != null && info.CanLinkToPrevious);
        }

        internal void ToggleHeaderFooterLinkToPrevious(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            if (info != null)
            {
                StopEditSubDocument(false);
                _pagesModel.getEditorView().toggleHeaderFooterLinkToPrevious(info.PageTextPosition, info.Type, info.IsLinkedToPrevious, info.IsForHeader);
                StartEditHeaderFooterByPageTextOffset(info.PageTextPosition, info.IsForHeader);
            }
        }

        /// <summary>
        /// Header/footer clicks only start editing when the open-header/footer command is allowed
        /// in the active view.
        /// </summary>
        protected override bool CanStartEditSubDocumentByXAndY(SubDocumentInfo subDocInfo, double x, double y, int clickCount)
        {
            if (subDocInfo.isHeaderFooterSubDocInfo() && !PageEditHeaderFooterView.OpenHeaderFooter.CanExecute(null, ActiveView))
            {
                return false;
            }

            return base.CanStartEditSubDocumentByXAndY(subDocInfo, x, y, clickCount);
        }

        /// <summary>
        /// Starts editing a sub-document in a new web view model and returns false if it is already
        /// being edited. Headers and footers get their own command set. With gotoEnd the cursor
        /// moves to the bottom on the UI thread; otherwise a given point is mapped into the
        /// sub-view and the cursor is placed there.
        /// </summary>
        public bool StartEditSubDocument(SubDocumentInfo subDocInfo, Point? ptInPxInView, bool gotoEnd = false)
        {
            if (IsEditingSubDocumentForSubDocInfo(subDocInfo))
                return false;

            StopEditSubDocument();

            SubDocumentCommands subDocCommands;

            if (subDocInfo.isHeaderFooterSubDocInfo())
            {
                subDocCommands = new HeaderFooterSubDocumentCommands();
            }
            else
            {
                subDocCommands = new SubDocumentCommands();
            }

            WordWebViewModel webViewModel = new WordWebViewModel(DocumentViewModel, subDocCommands);

            WBESubDocPresentation pendingSubDocPresentation = PagesModel.startEditTextOfSubdocument(subDocInfo, webViewModel.WebDelegate);
            StartEditingOfSubDocument(pendingSubDocPresentation.asSingleRectPresentation(), webViewModel, subDocInfo);

            if (gotoEnd)
            {
                DocumentViewModel?.postOnUiThread(() =>
                {
                    webViewModel?.MoveToBottomSync(false);
                });
            }
            else if (ptInPxInView.HasValue)
            {
                Point ptInPxInView2 = ptInPxInView.Value;
                ptInPxInView2 = PointInPxToSubView(ptInPxInView2);
                webViewModel.SetCursorToPointInPx(ptInPxInView2);
            }

            //need to position view - bring into view because maybe cursor is positioned after editable area
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (System.Action)(() =>
            {
                webViewModel?.BringIntoView();
            }));

            return true;
        }

        /// <summary>
        /// Records the edited page and the nearest pages in each direction whose header (or footer)
        /// differs from it.
        /// </summary>
        private void LoadPrevNextHeaderFooter(SubDocumentInfo subDocInfo)
        {
            _currentPageHF = (int)subDocInfo.getPageIndex();
            _nextPageHF = _pagesModel.getNextDifferentHeaderFooterPage(_currentPageHF, subDocInfo.isHeaderSubDocInfo());
            _prevPageHF = _pagesModel.getPrevDifferentHeaderFooterPage(_currentPageHF, subDocInfo.isHeaderSubDocInfo());
        }

        /// <summary>
        /// Print preview blocks editing; notes open on any click, headers and footers only on a
        /// double click, and other kinds fall through to the base rules.
        /// </summary>
        protected override bool StartEditSubDocument(SubDocumentInfo subDocInfo, double x, double y, int clickCount)
        {
            if (InPrintPreviewMode)
                return false;

            if (subDocInfo.isNoteSubDocInfo())
                return StartEditSubDocument(subDocInfo, new Point(x, y));

            if (clickCount == 2 && subDocInfo.isHeaderFooterSubDocInfo())
                return StartEditSubDocument(subDocInfo, new Point(x, y));

            return base.StartEditSubDocument(subDocInfo, x, y, clickCount);
        }

        /// <summary>
        /// Only notes are handled here, and they open with the cursor at the end; other kinds
        /// return false.
        /// </summary>
        internal override bool StartEditSubDocument(SubDocumentBaseInfo subDocBaseInfo)
        {
            if (subDocBaseInfo.isNoteSubDocInfo())
            {
                SubDocumentInfo subDocInfo = PagesModel.getSubDocumentInfoFromBaseInfo(subDocBaseInfo);
                return StartEditSubDocument(subDocInfo, null, true);
            }

            return false;
        }

        /// <summary>
        /// A main-text target ends sub-document editing; any other target is opened through the
        /// view manager with the given selection.
        /// </summary>
        public void forceHitSubText(SubDocumentInfo subDocInfo, TDTextRange selection)
        {
            if (subDocInfo.getSubDocumentType() == quarefen.wordbe.DocumentEditorTextId.mainText)
            { 
                ReturnToMainTextEdit();
            }
            else
            {
                wordViewManager?.startEditOfSubDocument(subDocInfo, selection);
            }

        }

        /// <summary>
        /// Leaves any current sub-document, moves the main text to mainTextPos for non-main
        /// targets, opens the target editor by text id, then selects selStart to selEnd in
        /// whichever view is active. Header and footer text boxes open no editor here.
        /// </summary>
        public void forceHitSubText(DocumentEditorTextId textId, int subTextId, DocumentEditorTextId currentTextId, int currentSubTextId, int mainTextPos, int selStart, int selEnd)
        {
            if (currentTextId != DocumentEditorTextId.mainText) // we went to header or text box
            {
                ReturnToMainTextEdit();
            }
            if (textId != DocumentEditorTextId.mainText)
            {
                DocumentViewModel.MainTextViewModel.GoTo(mainTextPos, mainTextPos, true);
            }

            switch (textId)
            {
                case DocumentEditorTextId.mainText:
                    ReturnToMainTextEdit();
                    break;
                case DocumentEditorTextId.mainTextTextbox:
                    {
                        // The text box is reached through the graphic at the main text position:
                        // it is selected as a graphic and its text editing is started.
                        var tbCursor = Model.getEditorView().getCursorFromTextPosition(mainTextPos, 0);
                        StartEditGraphic(tbCursor);
                        StartEditTextOfShape();
                    }
                    break;
                case DocumentEditorTextId.header:
                    OpenHeader(subTextId);
                    break;
                case DocumentEditorTextId.footer:
                    OpenFooter(subTextId);
                    break;
                case DocumentEditorTextId.footnote:
                case DocumentEditorTextId.endnote:
                    {
                        SubDocumentInfo noteSubDocInfo = _pagesModel.getSubdocumentInfoForNoteAtPosition(mainTextPos);
                        StartEditSubDocument(noteSubDocInfo, null);
                    }
                    break;
                case DocumentEditorTextId.headerTextbox:
                    break;
                case DocumentEditorTextId.footerTextbox:
                    break;
                default:
                    break;
            }


            DocumentViewModel.ActiveViewModel.GoTo(selStart, selEnd, true);
        }

        /// <summary>
        /// Orientation value 0 uses the base icon width; any other value scales that width by page
        /// width over page height. The parsed colour is passed for both colour arguments.
        /// </summary>
        public WBEInsertWatermarkPreviewProvider GetWatermarkPreviewProvider()
        {
            if (CurrentSectionPropertiesViewModel.PageOrientation.Value == 0)
                return PagesModel.getInsertWatermarkPreviewProvider(WatermarkIconWidth, 0, watermarkColor, watermarkColor);
            else
                return PagesModel.getInsertWatermarkPreviewProvider(
                        WatermarkIconWidth * CurrentSectionPropertiesViewModel.PageWidth.Value.Value / CurrentSectionPropertiesViewModel.PageHeight.Value.Value,
                        0, watermarkColor, watermarkColor);
        }

        int watermarkColor = int.Parse("FFC0C0C0", NumberStyles.HexNumber);
        public void InsertWatermark(WatermarkData watermarkData)
        {
            PagesModel.insertWatermark(watermarkData);
        }

        public void RemoveWatermark()
        {
            PagesModel.removeWatermark();
        }

        public bool HasWatermark()
        {
            return PagesModel.hasWatermark();
        }


        /// <summary>
        /// Enabled only when the edited page has a different previous header/footer and the button
        /// belongs to that same page.
        /// </summary>
        internal bool HasPreviousHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            return (info != null && _currentPageHF != _prevPageHF && _currentPageHF == info.PageIdx/*PageIdx is the page idx of the button clicked*/);
        }

        internal bool HasNextHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            return (info != null && _currentPageHF != _nextPageHF && _currentPageHF == info.PageIdx);
        }

        internal void GoToPreviousHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            if (info != null)
            {
                StartEditHeaderFooter(_prevPageHF, info.IsForHeader);
            }
        }

        internal void GoToNextHeaderFooter(object param)
        {
            HeaderFooterInfoViewModel info = param as HeaderFooterInfoViewModel;
            if (info != null)
            {
                StartEditHeaderFooter(_nextPageHF, info.IsForHeader);
            }
        }
        #endregion

        #region Mouse Events
        /// <summary>
        /// Outside header/footer mode the base handles the press. Inside it only a double click
        /// matters: it returns to the main text unless it hit a graphic lying in the header or
        /// footer.
        /// </summary>
        public override void OnMouseBDown(Point mousePtIp, MouseButton changedButton, int mouseClickCount)
        {
            if (!IsEditingHeaderFooterMode)
            {
                base.OnMouseBDown(mousePtIp, changedButton, mouseClickCount);
                return;
            }

            if (mouseClickCount == 2)
            {
                //don't close the HF when the graphic is in the HF too
                Point ptInViewPort = mousePtIp;
                Point ptInPixels = pixelsAndIPs.ipToPixels(ptInViewPort);
                Cursor hitCursor = _pagesModel.getCursorFromViewPoint(ptInPixels.AsWBEPoint(), new CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));
                bool hitGraphic = (hitCursor.getHitGraphicId() >= 0);
                bool graphicHitInMainText = false;
                if (hitGraphic)
                    graphicHitInMainText = (hitCursor.getHitGraphicArea() == HitGraphicArea.MAIN_TEXT_AREA);

                if (!hitGraphic || graphicHitInMainText)
                    ReturnToMainTextEdit();
            }
        }
        public override void OnMouseMove(Point mousePtIp, object sender)
        {
            base.OnMouseMove(mousePtIp, sender);
        }

        /// <summary>
        /// The release point is stored on the selected graphic after the base has handled the
        /// event.
        /// </summary>
        public override void OnMousePreviewBUp(Point mousePtIp, MouseButton changeButton, object sender)
        {
            base.OnMousePreviewBUp(mousePtIp, changeButton, sender);
            if (SelectedGraphic != null)
                SelectedGraphic.MouseReleasePoint = mousePtIp;
        }

        /// <summary>
        /// In header/footer mode the hit is resolved here. Releasing on the graphic already
        /// selected on the same page is treated as handled; otherwise a graphic edit is tried, and
        /// the selection command runs unless a graphic was handled and the command says not to run
        /// on graphic select.
        /// </summary>
        public override bool OnMouseBUp(Point mousePtIp, MouseButton changedButton, object sender)
        {
            Point ptInViewPort = mousePtIp;
            Point ptInPixels = pixelsAndIPs.ipToPixels(ptInViewPort);
            Cursor hitCursor = _pagesModel.getCursorFromViewPoint(ptInPixels.AsWBEPoint(), new CursorHitParams(tableBorderHitToleranceTwips, GetValidHitGraphicAreas()));

            if (IsEditingHeaderFooterMode)
            {
                bool commandHandled = false;

                bool hitGraphic = (hitCursor.getHitGraphicId() >= 0);
                if ((SelectedGraphic != null) && ((SelectedGraphic.GraphicId == hitCursor.getHitGraphicId()) && (SelectedGraphic.PageIdx == hitCursor.getPageIdx())))
                {
                    return true;
                }

                bool alreadyHandled = false;

                if (EditGraphicWhenMouseSelectionCommand(ptInViewPort, hitCursor, changedButton, hitGraphic))
                {
                    commandHandled = true;
                    alreadyHandled = true;
                    SelectedGraphic.PageIdx = hitCursor.getPageIdx();
                }

                //don't execute select command if it's a PDF
                if (!alreadyHandled || alreadyHandled && (DocumentViewModel?.MouseSelectionCommand == null || DocumentViewModel.MouseSelectionCommand.ShouldExecCommandOnGraphicSelect))
                    commandHandled |= handleMouseSelectionCommand(hitCursor);
                return commandHandled;
            }
            return base.OnMouseBUp(mousePtIp, changedButton, sender);
        }

        /// <summary>
        /// Right-click is ignored entirely in header/footer mode; the release returns false so no
        /// context handling follows.
        /// </summary>
        public override void OnMouseRBDown(Point mousePtIp, int clickCount)
        {
            if (!IsEditingHeaderFooterMode)
                base.OnMouseRBDown(mousePtIp, clickCount);
        }

        public override bool OnMouseRBUp(Point mousePtIp, object sender)
        {
            if (IsEditingHeaderFooterMode)
                return false;

            return base.OnMouseRBUp(mousePtIp, sender);
        }
        #endregion

        /// <summary>
        /// When the header/footer editor has a graphic selected, editing of the sub-document stops
        /// and the same graphic is selected in the page view on its page.
        /// </summary>
        public void SelectCurrentShapeFromHeaderFooter()
        {
            WordWebViewModel webModel = SubDocumentEditInfo.TextViewModel;

            if (webModel.Model.getEditorView().isSelectedGraphic())
            {
                Cursor cursor = webModel.Model.getEditorView().getCursorForHeaderFooterGraphic();
                StopEditSubDocument();
                StartEditGraphic(cursor);
                SelectedGraphic.PageIdx = cursor.getPageIdx();
            }
        }

        /// <summary>
        /// A graphic in a header or footer switches to header/footer mode. If the active view is
        /// the header/footer text editor, it is closed and graphic editing starts in the main
        /// editor at that cursor.
        /// </summary>
        protected override void PreUpdateSelectedGraphic(Cursor grCursor)
        {
            if (grCursor.getHitGraphicArea() == HitGraphicArea.HEADER_AREA || grCursor.getHitGraphicArea() == HitGraphicArea.FOOTER_AREA)
            {
                IsEditingHeaderFooterMode = true;
                SelectedGraphic.PageIdx = grCursor.getPageIdx();

                WordWebViewModel webVM = DocumentViewModel.ActiveViewModel as WordWebViewModel;
                if (webVM != null && webVM.DocumentTextId.In(DocumentEditorTextId.header, DocumentEditorTextId.footer)) //header-footer webView
                {
                    StopEditSubDocument();
                    Model.getEditorView().startEditGraphicAtCursor(grCursor);
                }
            }
        }
        protected override void SelectedGraphicChanged(List<DocumentLibrary.ShapeIdType> selectedBefore)
        {
            SelectedGraphic.ShapeEditorViewModel.ModifyShapeSelection(() => { }, selectedBefore);
        }

        /// <summary>
        /// When the hit graphic belongs to the other editing layer (a main-text graphic in
        /// header/footer mode, or a header/footer graphic in main mode), a copy without graphic
        /// info is returned so the link is resolved from the text.
        /// </summary>
        protected override Cursor GetHyperlinkCursor(Cursor cursor)
        {
            if (cursor.getHitGraphicId() != WordBEDotNet.INVALID_OBJECT_ID && (IsEditingHeaderFooterMode == (cursor.getHitGraphicArea() == HitGraphicArea.MAIN_TEXT_AREA)))
            {
                Cursor temp = new Cursor();
                temp.set(cursor);
                temp.resetGraphicInfo();
                return temp;
            }
            return cursor;
        }

        /// <summary>
        /// Graphics are editable only outside ink mode and only in the layer being edited:
        /// main-text graphics in main mode, header and footer graphics in header/footer mode.
        /// </summary>
        protected override bool CanEditGraphic(Cursor grCursor)
        {
            HitGraphicArea hitGraphicArea = grCursor.getHitGraphicArea();
            return !IsInInkMode && ((!IsEditingHeaderFooterMode && hitGraphicArea == HitGraphicArea.MAIN_TEXT_AREA) ||
                (IsEditingHeaderFooterMode && (hitGraphicArea == HitGraphicArea.HEADER_AREA || hitGraphicArea == HitGraphicArea.FOOTER_AREA)));
        }

        protected override void PrintPreviewModeChanged()
        {
            base.PrintPreviewModeChanged();
            IsEditingHeaderFooterMode = false;
        }
        /// <summary>
        /// Bookmarks in comments open the matching comment thread; all others go through the
        /// bookmark manager with this view manager.
        /// </summary>
        public override void GotoBookmark(Bookmark bookmark)
        {
            if (bookmark.textDocID == TextDocumentID.COMMENTS_TEXT_ID)
            {
                ThreadedCommentsVM.SelectCommentThread(bookmark.subDocIdx);
            }
            else
            {
                DocumentViewModel?.BookmarksViewModel?.BookmarkManager?.goToBookmark(bookmark, wordViewManager);
            }
        }
        /// <summary>
        /// Adds the fit-width, fit-page and fit-two-pages scales to the base zoom list.
        /// </summary>
        protected override List<float> GenerateViewZooms()
        {
            List<float> result = base.GenerateViewZooms();

            result.Add(_pagesModel.calculateSpecialZoomForType(ZoomType.fitWidth));
            result.Add(_pagesModel.calculateSpecialZoomForType(ZoomType.fitPage));
            result.Add(_pagesModel.calculateSpecialZoomForType(ZoomType.fitTwoPages));
            return result;
        }

        /// <summary>
        /// Matches the requested scale against fit-two-pages, then fit-page, then fit-width; the
        /// first equal one is applied as that special zoom, so if two coincide the earlier one
        /// wins. Any other scale goes to the base and is recorded as a free zoom.
        /// </summary>
        protected override void SetZoom(float scale, Point? zoomCenter)
        {
            float specialZoom = _pagesModel.calculateSpecialZoomForType(ZoomType.fitTwoPages);

            if (ZoomEqual(scale, specialZoom))
            {
                if (zoomCenter != null)
                {
                    _pagesModel.setZoom(ZoomType.fitTwoPages,
                        new WBEPoint((float)zoomCenter.Value.X, (float)zoomCenter.Value.Y));
                }
                else
                {
                    _pagesModel.setZoom(ZoomType.fitTwoPages);
                }

                _zoomType = ZoomType.fitTwoPages;
                UpdateTableOfContents(true);
                return;
            }

            specialZoom = _pagesModel.calculateSpecialZoomForType(ZoomType.fitPage);

            if (ZoomEqual(scale, specialZoom))
            {
                if (zoomCenter != null)
                {
                    _pagesModel.setZoom(ZoomType.fitPage,
                        new WBEPoint((float)zoomCenter.Value.X, (float)zoomCenter.Value.Y));
                }
                else
                {
                    _pagesModel.setZoom(ZoomType.fitPage);
                }

                _zoomType = ZoomType.fitPage;
                UpdateTableOfContents(true);
                return;
            }

            specialZoom = _pagesModel.calculateSpecialZoomForType(ZoomType.fitWidth);

            if (ZoomEqual(scale, specialZoom))
            {
                if (zoomCenter != null)
                {
                    _pagesModel.setZoom(ZoomType.fitWidth,
                        new WBEPoint((float)zoomCenter.Value.X, (float)zoomCenter.Value.Y));
                }
                else
                {
                    _pagesModel.setZoom(ZoomType.fitWidth);
                }

                _zoomType = ZoomType.fitWidth;
                UpdateTableOfContents(true);
                return;
            }
            base.SetZoom(scale, zoomCenter);
            _zoomType = ZoomType.free;
        }

        /// <summary>
        /// Records the kind, applies it in the model, then passes the model's computed scale to the
        /// base without a zoom center.
        /// </summary>
        protected void SetZoom(ZoomType zoomType)
        {
            _zoomType = zoomType;
            float specialZoom = _pagesModel.calculateSpecialZoomForType(zoomType);
            _pagesModel.setZoom(zoomType);
            base.SetZoom(specialZoom, null);
        }

        public ICommand ZoomFitPage => new DelegateCommand(arg => SetZoom(ZoomType.fitPage));
        public ICommand ZoomFitWidth => new DelegateCommand(arg => SetZoom(ZoomType.fitWidth));


        #region ISpatialItemsSource
        /// <summary>
        /// The rectangle is ignored. With a model and a valid cached range it yields every fixed
        /// index 0 to 10, then each cached page offset by 11: cached pages 4 to 6 give 15, 16 and
        /// 17.
        /// </summary>
        public IEnumerable<int> Query(Rect rectangle)
        {
            if (_pagesModel == null)
                yield break;

            if (_firstCachedRect < 0 || _lastCachedRect < 0)
                yield break;

            int fi;
            for (fi = 0; fi < FixedViewModels.Length; fi++)
            {
                yield return fi;
            }

            //visible rects
            for (fi = _firstCachedRect; fi <= _lastCachedRect; fi++)
            {
                yield return fi + FixedViewModels.Length;
            }

            yield break;
        }
        #endregion


        /// <summary>
        /// Page counts and the visible range are synced before the base recomputes visible rects.
        /// </summary>
        protected override bool updateVisibleRects()
        {
            UpdateNumPages();

            return base.updateVisibleRects();
        }

        public event EventHandler ExtentChanged;

        /// <summary>
        /// Refreshes the header/footer overlay of each cached page. An invalid editing info becomes
        /// null, so no page is marked active.
        /// </summary>
        private void RefreshCachedPagesHeadersFooters()
        {
            SubDocumentInfo activeInfo = _pagesModel.getCurrentEditingSubDocumentInfo();
            if (!activeInfo.isValidSubDocumentInfo())
            {
                activeInfo = null;
            }

            for (int i = _firstCachedRect; i <= _lastCachedRect; i++)
            {
                TextInRectViewModel rectVM;
                bool done = _cachedRects.TryGetValue(i, out rectVM);

                PageViewModel pvm = rectVM as PageViewModel;
                if (done && pvm != null)
                {
                    RefreshHeaderFooterVMForPage(i, pvm, activeInfo);
                }
            }
        }

        public WBEPageHeaderFooterInfo GetHeaderFooterInfoForPage(int pageIdx)
        {
            return _pagesModel.getHeaderFooterInfoForPage(pageIdx);
        }

        private bool _editingHeaderFooterMode;
        public bool IsEditingHeaderFooterMode
        {
            get
            {
                return _editingHeaderFooterMode;
            }
            // Switching the mode toggles half-transparent drawing of the main text and rebuilds
            // the per-page overlays before notifying.
            set
            {
                if (_editingHeaderFooterMode != value)
                {
                    _editingHeaderFooterMode = value;
                    _pagesModel.drawMainTextWithHalfTransparency(_editingHeaderFooterMode);
                    RefreshCachedPagesHeadersFooters();
                    NotifyPropertyChanged(nameof(IsEditingHeaderFooterMode));
                }
            }
        }

        /// <summary>
        /// Outside header/footer mode the page overlay is removed and the resize handle hidden.
        /// Otherwise sizes are read in twips and converted; the active header or footer gets the
        /// resize handle. With page height 1000, header 80 and footer 60, the header may move
        /// between 80 and 860, and the footer between 860 and 60.
        /// </summary>
        private void RefreshHeaderFooterVMForPage(int p, PageViewModel pmv, SubDocumentInfo activeInfo)
        {
            if (!IsEditingHeaderFooterMode)
            {
                pmv.HeaderFooter = null;
                SubDocumentEditInfo.ResizeVM.Visible = false;
                return;
            }

            if (pmv.HeaderFooter == null)
            {
                pmv.HeaderFooter = new HeaderFooterPageEditorViewModel();
                SubDocumentEditInfo.ResizeVM.Visible = false;
            }

            WBEPageHeaderFooterInfo info = _pagesModel.getHeaderFooterInfoForPage(p);
            pmv.HeaderFooter.HeaderHeight = pixelsAndIPs.twipsToIP(info.headerRect.h());
            pmv.HeaderFooter.FooterHeight = pixelsAndIPs.twipsToIP(info.footerRect.h());
            pmv.HeaderFooter.HeaderTopOffset = pixelsAndIPs.twipsToIP(info.headerInfo.getSizeTo());
            pmv.HeaderFooter.FooterBottomOffset = pixelsAndIPs.twipsToIP(info.footerInfo.getSizeTo());
            pmv.HeaderFooter.PageWidth = (int)pixelsAndIPs.twipsToIP(info.headerRect.w());
            pmv.HeaderFooter.PageHeight = (int)pmv.Height;

            pmv.HeaderFooter.HeaderInfo = CreateHFInfo(p, info.headerInfo, activeInfo != null && p == activeInfo.getPageIndex() && activeInfo.isHeaderSubDocInfo());
            pmv.HeaderFooter.FooterInfo = CreateHFInfo(p, info.footerInfo, activeInfo != null && p == activeInfo.getPageIndex() && !activeInfo.isHeaderSubDocInfo());
            //header resize
            if (pmv.HeaderFooter.HeaderInfo.IsActive)
            {
                SubDocumentEditInfo.ResizeVM.Horizontal = true;
                SubDocumentEditInfo.ResizeVM.Visible = true;

                // NaN in the unused offset leaves the handle anchored only at the header's top
                // offset.
                SubDocumentEditInfo.ResizeVM.BottomOffset = Double.NaN;
                SubDocumentEditInfo.ResizeVM.TopOffset = pmv.HeaderFooter.HeaderTopOffset;
                SubDocumentEditInfo.ResizeVM.ViewPortSize = new Size(pmv.Width, 1);
                SubDocumentEditInfo.ResizeVM.MinMove = pmv.HeaderFooter.HeaderHeight;
                SubDocumentEditInfo.ResizeVM.MaxMove = pmv.HeaderFooter.PageHeight - pmv.HeaderFooter.FooterHeight - pmv.HeaderFooter.HeaderHeight;
                SubDocumentEditInfo.ResizeVM.Tag = pmv.HeaderFooter.HeaderInfo;
            }
            if (pmv.HeaderFooter.FooterInfo.IsActive)
            {
                SubDocumentEditInfo.ResizeVM.Horizontal = true;
                SubDocumentEditInfo.ResizeVM.Visible = true;

                SubDocumentEditInfo.ResizeVM.TopOffset = double.NaN;
                // The footer handle is 2 units tall and sits 2 units above the footer offset.
                SubDocumentEditInfo.ResizeVM.BottomOffset = pmv.HeaderFooter.FooterBottomOffset - 2;
                SubDocumentEditInfo.ResizeVM.ViewPortSize = new Size(pmv.Width, 2);
                SubDocumentEditInfo.ResizeVM.MinMove = pmv.HeaderFooter.PageHeight - pmv.HeaderFooter.FooterHeight - pmv.HeaderFooter.HeaderHeight;
                SubDocumentEditInfo.ResizeVM.MaxMove = pmv.HeaderFooter.FooterHeight;

                SubDocumentEditInfo.ResizeVM.Tag = pmv.HeaderFooter.FooterInfo;
            }
        }

        private HeaderFooterInfoViewModel CreateHFInfo(int pageIdx, SubDocumentInfo hfInfo, bool isActive)
        {
            return new HeaderFooterInfoViewModel(pageIdx, hfInfo.isHeaderSubDocInfo(), hfInfo.getHeaderFooterType(),
                                                hfInfo.getIsFirstPage(), hfInfo.getIsEvenOddPages(), hfInfo.getIsLinkedToPrev(),
                                                hfInfo.getCanLinkToPrev(), hfInfo.getTextOffset(), isActive);
        }

        /// <summary>
        /// Turns a resize drag into a header/footer resize command; a drag without a header/footer
        /// tag is ignored. The change is negated for footers, so a drag of 20 reaches the command
        /// as -20. The handle is then reset and hidden.
        /// </summary>
        protected override void HeaderFooterResized(OfficeSuite.Wpf.Controls.Rulers.TableResizeViewModel tableResize)
        {
            if (tableResize == null || tableResize.Tag == null) //not for header-footer resize
                return;

            HeaderFooterInfoViewModel info = tableResize.Tag as HeaderFooterInfoViewModel;
            HeaderFooterResizeCommandInfo commandInfo = new HeaderFooterResizeCommandInfo();
            commandInfo.HFInfoViewModel = info;
            commandInfo.VerticalChange = tableResize.VerticalChange;
            if (!info.IsForHeader)
                commandInfo.VerticalChange = -commandInfo.VerticalChange;

            WordCommands.HFResize.Execute(commandInfo, null);
            tableResize.VerticalChange = 0;
            tableResize.Visible = false;
            //need to update the position - because i don't get a header changed event from wordbe.cpp
            //because setModified(true) is not executed in this case
            Application.Current.Dispatcher.BeginInvoke(
                (System.Action)(() =>
                {
                    UpdateSubDocumentEditBounds();
                }),
                DispatcherPriority.Input
            );
        }

        /// <summary>
        /// Only when the page rectangle actually moved is the cached rect updated; in header/footer
        /// mode the overlay and the editor bounds follow, and comment indicators are rebuilt for
        /// the page.
        /// </summary>
        protected override void RefreshRect(uint rectIdx)
        {
            base.RefreshRect(rectIdx);
            TextInRectViewModel rectVM = null;

            bool done = _cachedRects.TryGetValue((int)rectIdx, out rectVM);
            PageViewModel pvm = rectVM as PageViewModel;
            if (done && pvm != null)
            {
                Rect pageRect = pixelsAndIPs.pixelsToIP(rectInPixels((int)rectIdx));
                if (pageRect != pvm.rect)
                {
                    pvm.rect = pageRect;

                    if (IsEditingHeaderFooterMode)
                    {
                        SubDocumentInfo activeInfo = _pagesModel.getCurrentEditingSubDocumentInfo();
                        if (!activeInfo.isValidSubDocumentInfo())
                        {
                            activeInfo = null;
                        }
                        RefreshHeaderFooterVMForPage((int)rectIdx, pvm, activeInfo);
                        UpdateSubDocumentEditBounds();
                    }
                    CommentIndicatorsManager.InitCommentIndicators((int)rectIdx);
                }
            }
        }

        #region IList
        /// <summary>
        /// Fixed items plus pages up to the last cached one: last cached page 6 gives 6 + 1 + 11 =
        /// 18. The setter does nothing.
        /// </summary>
        public int Count
        {
            get
            {
                return _lastCachedRect + 1 + FixedViewModels.Length;
            }
            set
            {

            }
        }

        /// <summary>
        /// The explicit ICollection count is the constant 32767, independent of the cached pages.
        /// </summary>
        int ICollection.Count
        {
            get { return 32767; }
        }

        /// <summary>
        /// List mutation and lookup members do nothing and return fixed values; items come only
        /// through the indexer.
        /// </summary>
        int IList.Add(object value)
        {
            return 0;
        }

        void IList.Clear()
        {
        }

        bool IList.Contains(object value)
        {
            return false;
        }

        int IList.IndexOf(object value)
        {
            return 0;
        }

        void IList.Insert(int index, object value)
        {

        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return true; }
        }

        void IList.Remove(object value)
        {

        }

        void IList.RemoveAt(int index)
        {
        }

        void ICollection.CopyTo(Array array, int index)
        {

        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return null; }
        }

        public event EventHandler QueryInvalidated;

        /// <summary>
        /// After the base reloads from the model, the extent property and event are raised so
        /// listeners resize.
        /// </summary>
        protected override void RefreshFromModel()
        {
            base.RefreshFromModel();

            NotifyPropertyChanged(ExtentProperty);
            if (ExtentChanged != null)
                ExtentChanged(this, null);
        }

        // Gets the item at the specified index.
        public virtual object this[int i]
        {
            get
            {
                if (i < FixedViewModels.Length)
                    return FixedViewModels[i];

                return getPageVM(i - FixedViewModels.Length);
            }
            set
            {

            }
        }

        /// <summary>
        /// Moves the caret to the start of the page's text and scrolls vertically so the page top
        /// meets the viewport top, keeping the horizontal scroll.
        /// </summary>
        public void GoToPage(int pageIdx)
        {
            int pageTextPosition = _pagesModel.getPageTextOffset(pageIdx);

            GoTo(pageTextPosition);

            Rect pageRect = pixelsAndIPs.pixelsToIP(_pagesModel.getPageRectInWholeView(pageIdx));
            Scroll = new Point(Scroll.X, pageRect.Top);
        }

        public override bool CanEditMainText()
        {
            return !IsEditingHeaderFooterMode;
        }

        public override bool IsEditingHeaderFooter()
        {
            return IsEditingHeaderFooterMode || base.IsEditingHeaderFooter();
        }

        /// <summary>
        /// Enumeration yields nothing; consumers use the indexer with Query's indexes.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            yield break;
        }
        #endregion

        public int GetPaperSourceForPage(int pageIdx)
        {
            return _pagesModel.getPaperSourceForPage(pageIdx);
        }

        internal Rect PageRectInPixels(int pageIdx)
        {
            return rectInPixels(pageIdx);
        }

        /// <summary>
        /// Each cached rect is a page view model bound to this view model and its page index.
        /// </summary>
        internal override TextInRectViewModel createTextInRectViewModel(int index)
        {
            return new PageViewModel(this, index);
        }

        /// <summary>
        /// After cached rect positions change, the current page rectangle and header/footer
        /// overlays are recomputed.
        /// </summary>
        protected override void refreshCachedRectsPositions()
        {
            base.refreshCachedRectsPositions();
            UpdateCurrentPageRect();
            RefreshCachedPagesHeadersFooters();
        }

        /// <summary>
        /// Disposes the comments manager and unhooks the comment view models from events and the
        /// shared listener before the base closes; the native delegate is told last.
        /// </summary>
        public override void closeDocument()
        {
            CommentsManager?.Dispose();
            CommentsManager = null;

            if (_threadedCommentsViewModel != null)
            {
                SelectionChanged -= _threadedCommentsViewModel.OnSelectionChanged;
                _threadedCommentsViewModel.DetachFromListener(CommentsManagerListener);
                _threadedCommentsViewModel.CommentSelected -= SelectCommentById;
                _threadedCommentsViewModel.CommandExecuted -= StopMouseCommand;
                _threadedCommentsViewModel = null;
            }

            if (_commentIndicatorsManager != null)
            {
                _commentIndicatorsManager.DetachFromListener(CommentsManagerListener);
                _commentIndicatorsManager = null;
            }

            base.closeDocument();

            _pagesDelegate.willCloseDocument();
        }

        public PageOrientationProperty GetPageOrientation(int pageIdx)
        {
            return _pagesModel.getPageOrientation(pageIdx);
        }

        public Rect Extent
        {
            get
            {
                return new Rect(0, 0, WholeWidth, WholeHeight);
            }
        }

        /// <summary>
        /// A page change forces a full properties reload, as headers and footers can differ per
        /// page; otherwise the base asynchronous update runs.
        /// </summary>
        protected override void UpdatePropertiesViewModelsAsync()
        {
            int pageIdx = CurrentPageIdx;

            //update on page change because header and footer could be different
            if (_lastPageThatHadPropertiesLoaded != pageIdx)
            {
                _lastPageThatHadPropertiesLoaded = pageIdx;
                UpdatePropertiesViewModelsImpl();
            }
            else
            {
                base.UpdatePropertiesViewModelsAsync();
            }
        }

        /// <summary>
        /// The stored zoom kind is applied right after the base load is started, without waiting
        /// for it.
        /// </summary>
        public override Task LoadFromStateAsync(BasePresenterViewModelState state)
        {
            var t = base.LoadFromStateAsync(state);

            PagesViewModelState pageState = state as PagesViewModelState;
            if (pageState != null)
            {
                if (pageState._zoomType != ZoomType.unspecified)
                    SetZoom(pageState._zoomType);
            }

            return t;
        }

        public override bool CanChangeTextDirection => true;

        protected override void SaveInState(BasePresenterViewModelState state)
        {
            base.SaveInState(state);

            PagesViewModelState pageState = state as PagesViewModelState;
            if (pageState != null)
            {
                pageState._inPageView = true;
                pageState._zoomType = _zoomType;
            }
        }

        protected override BasePresenterViewModelState CreateState()
        {
            return new PagesViewModelState();
        }

        /// <summary>
        /// Each newly set page child gets its comment indicators initialized.
        /// </summary>
        internal override void SetChild(int index, TextInRectViewModel child)
        {
            base.SetChild(index, child);
            CommentIndicatorsManager.InitCommentIndicators(index);
        }

        /// <summary>
        /// Created on first access. It needs CommentsManager set, which load does; creating it
        /// hooks selection, comment-selected and command events and registers the shared listener,
        /// and closeDocument undoes the same hooks.
        /// </summary>
        public WordThreadedCommentsViewModel ThreadedCommentsVM
        {
            get
            {
                if (_threadedCommentsViewModel == null)
                {
                    _threadedCommentsViewModel = new WordThreadedCommentsViewModel(DocumentViewModel,
                        CommentsManager,
                        DocumentViewModel.Authors.DocumentAuthors,
                        CommonServiceLocator.ServiceLocator.Current.GetInstance<MiraLor.DialogServices.IDialogsService>());
                    SelectionChanged += _threadedCommentsViewModel.OnSelectionChanged;
                    _threadedCommentsViewModel.CommentSelected += SelectCommentById;
                    _threadedCommentsViewModel.CommandExecuted += StopMouseCommand;
                    CommentsManager.setListener(CommentsManagerListener, true);
                    _threadedCommentsViewModel.AttachToListener(CommentsManagerListener);
                }
                return _threadedCommentsViewModel;
            }
        }

        private void StopMouseCommand()
        {
            DocumentViewModel?.MouseSelectionCommand?.EndCommand();
        }

        /// <summary>
        /// Created on first access; creating it also creates the threaded comments view model if
        /// that does not exist yet.
        /// </summary>
        public CommentIndicatorsManager CommentIndicatorsManager
        {
            get
            {
                if (_commentIndicatorsManager == null)
                {
                    _commentIndicatorsManager = new CommentIndicatorsManager(this, CommentsManager, ThreadedCommentsVM);
                    _commentIndicatorsManager.AttachToListener(CommentsManagerListener);
                }

                return _commentIndicatorsManager;
            }
        }

        public void NotifyVisualizationModeSupportsCommentsChanged()
        {
            NotifyPropertyChanged(nameof(VisualizationModeSupportsComments));
        }

        /// <summary>
        /// Comments are supported in entire-text mode or while simple markup is shown.
        /// </summary>
        public bool VisualizationModeSupportsComments => DocumentViewModel.TrackChangesVisualizationMode == TrackingVisualMode.entire_text || DocumentViewModel.IsShowingTrackChangesSimpleMarkup;

        public void DeleteSelectedComment(object a) => ThreadedCommentsVM.SelectedThread.DeleteCommentCommand?.Execute(null);
        /// <summary>
        /// Deleting is allowed only with a selected thread that is not the comment or thread being
        /// edited and whose delete command can run.
        /// </summary>
        public bool CanDeleteSelectedComment(object a) => ThreadedCommentsVM.SelectedThreadId.HasValue && ThreadedCommentsVM.SelectedThreadId != ThreadedCommentsVM.EditingCommentId && ThreadedCommentsVM.SelectedThreadId != ThreadedCommentsVM.EditingThreadId && ThreadedCommentsVM.SelectedThread?.DeleteCommentCommand?.CanExecute(null) == true;

        public void DeleteAllComments(object a) => ((WBECommentsManager)CommentsManager).deleteAllComments();
        public bool CanDeleteCommentsInDocument(object a) => ThreadedCommentsVM.HasComments && !ThreadedCommentsVM.IsEditingComment;

        /// <summary>
        /// CurrentPage is one-based and the manager takes a zero-based page, hence the -1.
        /// </summary>
        public void DeleteCommentsForPage(object a) => ((WBECommentsManager)CommentsManager).deleteCommentsForPage((uint)(CurrentPage - 1));
        public bool CanDeleteCommentsInPage(object a) => !ThreadedCommentsVM.IsEditingComment && ThreadedCommentsVM.Threads.Any(thread => (thread as WordCommentThreadViewModel).PageIndex == CurrentPage - 1);

        /// <summary>
        /// Calls the action for each visible page that has a cached view model; uncached pages are
        /// skipped, and a null action does nothing.
        /// </summary>
        internal void ForEachVisiblePageDo(Action<int, PageViewModel> action)
        {
            for (int i = FirstVisiblePage, l = LastVisiblePage; i <= l; i++)
            {
                PageViewModel vm = getPageVM(i);
                if (vm != null && action != null)
                {
                    action(i, vm);
                }
            }
        }

        private WBECommentsManager _commentsManager;
        public WBECommentsManager CommentsManager
        {
            get => _commentsManager;
            set { _commentsManager = value; }
        }

        /// <summary>
        /// Receives callbacks from the native pages presentation and forwards each one to the
        /// shared rect presentation delegate, so page view uses the same handling as other rect
        /// views; redrawPages maps onto redrawRects.
        /// </summary>
        private class PagesPresentationDelegate : WBEPagesPresentationDelegate
        {
            private readonly WordTextInRectsViewModel.TextInRectPresentationDelegate _internalDelegate;
            private WordPagesViewModel _pagesVM;

            public PagesPresentationDelegate(WordPagesViewModel myVM)
            {
                _internalDelegate = new WordTextInRectsViewModel.TextInRectPresentationDelegate(myVM);
                _pagesVM = myVM;
            }

            public void willCloseDocument()
            {
                _internalDelegate.willCloseDocument();
            }

            public override void selectionChanged()
            {
                _internalDelegate.selectionChanged();
            }

            public override void postOnUiThread(WBERunnable runnable)
            {
                _internalDelegate.postOnUiThread(runnable);
            }

            public override void updateScroll(uint flags)
            {
                _internalDelegate.updateScroll(flags);
            }

            public override void redrawPages(uint fromRect, uint toRect, bool isThumb)
            {
                _internalDelegate.redrawRects(fromRect, toRect, isThumb);
            }

            public override void showUntrackedOperationMessage()
            {
                _internalDelegate.showUntrackedOperationMessage();
            }

            public override void subDocumentHeightChanged()
            {
                _internalDelegate.subDocumentHeightChanged();
            }

            public override void formattingSymbolsVisibilityChanged()
            {
                _internalDelegate.formattingSymbolsVisibilityChanged();
            }

            public override void updateAppliedCorrections()
            {
                _internalDelegate.updateAppliedCorrections();
            }

            public override void didApplyAutocorrect()
            {
                _internalDelegate.didApplyAutocorrect();
            }

            public override void updateTrackingVisualMode(TrackingVisualMode mode, bool simpleMarkup)
            {
                _internalDelegate.updateTrackingVisualMode(mode, simpleMarkup);
            }
        }

        /// <summary>
        /// Lets the native side open sub-documents and return to the main text through this view
        /// model.
        /// </summary>
        private class WordViewManager : IDocumentViewManager
        {
            private WordPagesViewModel _viewModel;

            public WordViewManager(WordPagesViewModel viewModel)
            {
                _viewModel = viewModel;
            }

            /// <summary>
            /// Ignores invalid infos. When the sub-document is not already open, editing stops, the
            /// view goes to its page and a new editor starts: linked text boxes get a multi-rect
            /// editor, all others a single-rect web editor. The selection is applied at background
            /// priority so it reaches the editor that has become active.
            /// </summary>
            public override void startEditOfSubDocument(SubDocumentInfo subDocInfo, TDTextRange selection)
            {
                if (!subDocInfo.isValidSubDocumentInfo())
                    return;

                if (!_viewModel.IsEditingSubDocumentForSubDocInfo(subDocInfo))
                {
                    _viewModel.StopEditSubDocument(false);
                    _viewModel.GoToPage((int)subDocInfo.getPageIndex());

                    if (subDocInfo.isLinkedTextBox())
                    {
                        WordLinkedTextBoxesViewModel linkedTextBoxesViewModel = new WordLinkedTextBoxesViewModel(_viewModel.DocumentViewModel, new SubDocumentCommands(), _viewModel.PixelsAndIPs);
                        WBESubDocPresentation linkedPresentation = _viewModel.PagesModel.startEditTextOfSubdocument(subDocInfo, linkedTextBoxesViewModel.LinkedTextBoxesDelegate);
                        if (linkedPresentation != null)
                        {
                            _viewModel.StartEditingOfLinkedTextBox(linkedPresentation.asMultiRectPresentation(), linkedTextBoxesViewModel);
                        }
                    }
                    else
                    {
                        SubDocumentCommands subDocCommands;
                        if (subDocInfo.isHeaderFooterSubDocInfo())
                        {
                            subDocCommands = new HeaderFooterSubDocumentCommands();
                        }
                        else
                        {
                            subDocCommands = new SubDocumentCommands();
                        }

                        WordWebViewModel webViewModel = new WordWebViewModel(_viewModel.DocumentViewModel, subDocCommands);
                        WBESubDocPresentation subDocPresentation = _viewModel.PagesModel.startEditTextOfSubdocument(subDocInfo, webViewModel.WebDelegate);
                        _viewModel.StartEditingOfSubDocument(subDocPresentation.asSingleRectPresentation(), webViewModel, subDocInfo);
                    }
                }

                int start = selection.getStartPosition();
                int end = selection.getEndPosition();
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, (System.Action)(() =>
                {
                    _viewModel.DocumentViewModel?.ActiveViewModel?.GoTo(start, end, false);
                }));
            }

            /// <summary>
            /// Leaves any sub-document, then selects the range in the main text without scrolling
            /// it into view.
            /// </summary>
            public override void startEditOfMainText(TDTextRange selection)
            {
                _viewModel.ReturnToMainTextEdit();
                _viewModel.GoTo(selection.getStartPosition(), selection.getEndPosition(), false);
            }
        }
    }
}
