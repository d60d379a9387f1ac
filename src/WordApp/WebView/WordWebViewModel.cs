/*
 * View model for the web (reflowed) layout. A WBEWebPresentation reports rows of tiles through the
 * nested delegate, which marshals each callback onto the UI dispatcher. Tiles are kept in a
 * dictionary whose keys are shifted past the clipped overlay view models, so the whole view model
 * can act as a sparse spatial list: indexes below the overlay count return overlays and higher
 * indexes return tile rows. Scroll, extent and visibility changes from the engine arrive as bit
 * flags in updateScroll and become property notifications and ExtentChanged or QueryInvalidated
 * events. Those events are also forwarded by ViewModelsCollection for the unclipped overlays.
 */
using quarefen.wordbe;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.PageView;
using WordApp.Views;
using static WordApp.Views.ZoomableCanvas;

namespace WordApp.WebView
{
    /// <summary>
    /// Serves as its own IList and ISpatialItemsSource for the clipped layer. Only the indexer,
    /// Query, Extent and the two events carry real behavior, and the remaining list members are
    /// inert.
    /// </summary>
    public class WordWebViewModel : WordBasePresenterViewModel, System.Collections.IList, WordApp.Views.ZoomableCanvas.ISpatialItemsSource
    {
        readonly static SolidColorBrush TransparentColorBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
        /// <summary>
        /// These are bit values that updateScroll tests one by one. For example, flags 5 means the
        /// scroll and the whole height changed together.
        /// </summary>
        private const uint ScrollChangedFlag = 1;
        private const uint WholeWidthChangedFlag = 2;
        private const uint WholeHeightChangedFlag = 4;
        private const uint ViewSizeChangedFlag = 8;
        WBEWebPresentation _webModel;
        WebPresentationDelegate _webDelegate;
        Point _webScroll;
        /// <summary>
        /// Keys are engine tile ids plus ClippedViewModels.Count. With the two overlays added in
        /// the constructor, tile 0 is stored under key 2, so tile keys never collide with overlay
        /// indexes 0 and 1.
        /// </summary>
        Dictionary<int, WebTilesRowViewModel> _visibleTiles = new Dictionary<int, WebTilesRowViewModel>();
        readonly List<object> ClippedViewModels = new List<object>();
        Brush _bgBrush;
        Brush _overwriteBackground;
        public ViewModelsCollection NonClippedViewModels { get; private set; }
        /// <summary>
        /// Set to 20 IP only by load(WBEWordDocument). It is subtracted from the Y scroll that UI
        /// elements see.
        /// </summary>
        double _viewPaddingIp;

        public Visibility VisibleBalloons { get { return Visibility.Collapsed; } }
        public Visibility VisibleComments { get { return Visibility.Collapsed; } }

        public Brush Background
        {
            get { return _bgBrush; }
            // Brush has no equality operator, so this compares references. Each new brush from
            // UpdateBackgroundColor raises the notification even when the color is unchanged.
            protected set
            {
                if (value != _bgBrush)
                {
                    _bgBrush = value;
                    NotifyPropertyChanged("Background");
                }
            }
        }

        public Brush OverwriteBackground
        {
            get
            {
                return _overwriteBackground;
            }
            set
            {
                if (_overwriteBackground != value)
                {
                    _overwriteBackground = value;
                    NotifyPropertyChanged("OverwriteBackground");
                    // Recomputes Background at once. A non-null overwrite takes precedence over
                    // the document color, and setting it back to null restores the document color.
                    UpdateBackgroundColor();
                }
            }
        }

        private WBEWebPresentation webModel
        {
            get
            {
                return _webModel;
            }
            // Keeps the typed field and the base Model in step, so base-class code sees the same
            // presentation.
            set
            {
                if (_webModel != value)
                {
                    _webModel = value;
                    Model = value;
                }
            }
        }

        public WordWebViewModel(WordDocumentViewModel documentVM, ViewCommands commandsPolicy) : base(documentVM, commandsPolicy)
        {
            _webDelegate = new WebPresentationDelegate(this);
            // Insertion order fixes the list indexes: TouchSelectionViewModel is 0 and
            // SelectedTableBorder is 1. The count also sets the offset for tile keys.
            ClippedViewModels.Add(TouchSelectionViewModel);
            ClippedViewModels.Add(SelectedTableBorder);

            NonClippedViewModels = new ViewModelsCollection(this);
            NonClippedViewModels.Add(TableSelectionVM);
            NonClippedViewModels.Add(this.TableOfContentsHolder);
            NonClippedViewModels.Add(this.AutoCorrectViewModel);
            _bgBrush = new SolidColorBrush(Colors.White);
            // Table selection reads its infos from this web presentation through
            // WordWebTableSelectionModel.
            this.TableSelectionManager = new TableSelectionTaskManager(new WordWebTableSelectionModel(this), this.TableSelectionInfosReady);
        }

        public WBEWebPresentationDelegate WebDelegate
        {
            get
            {
                return _webDelegate;
            }
        }

        public Point WebScroll
        {
            get
            {
                return _webScroll;
            }

            set
            {
                // Headers, footers and other sub-texts ignore scroll requests entirely, because
                // IsScrollable is false for them.
                if (!IsScrollable)
                {
                    return;
                }

                if (value != _webScroll)
                {
                    _webScroll = value;

                    // The upper clamp runs before the lower clamp, so a document narrower than the
                    // viewport ends at 0. For example, WholeWidth 800 and ViewportWidth 1000 first
                    // give -200, which then becomes 0.
                    if (_webScroll.X > Math.Round(WholeWidth - ViewportWidth))
                    {
                        _webScroll.X = Math.Round(WholeWidth - ViewportWidth);
                    }

                    if (_webScroll.X < 0)
                    {
                        _webScroll.X = 0;
                    }

                    //Internal scrolling on X axis not allowed.
                    Point newScroll = new Point(0, _webScroll.Y);
                    // The clamped X stays only in _webScroll, while Y goes to the base Scroll that
                    // drives the viewport.
                    Scroll = newScroll;

                    // just notify that the scroll has changed, to update the other content (edit button)
                    NotifyPropertyChanged("WebScroll");
                }
            }
        }

        /// <summary>
        /// Only the main text gets 20 units of top and bottom margin; sub-texts use none.
        /// </summary>
        public Thickness WebViewMargin
        {
            get
            {
                if (DocumentTextId != DocumentEditorTextId.mainText)
                {
                    return new Thickness(0);
                }

                return new Thickness(0, 20, 0, 20);
            }
        }

        /// <summary>
        /// Tooltip rectangles are shifted by the same margin that WebViewMargin adds around the web
        /// view. Empty rects are left as they are.
        /// </summary>
        protected override void OffsetToolTipRect(ref Rect tooltipRect)
        {
            if (!tooltipRect.IsEmpty)
            {
                tooltipRect.Offset(WebViewMargin.Left, WebViewMargin.Top);
            }
        }

        /// <summary>
        /// Removes the top padding given to the presentation in load, so that UI elements line up
        /// with the edit area.
        /// </summary>
        public override Point ScrollForUIElements => new Point(_webScroll.X, _webScroll.Y - _viewPaddingIp);

        public Size ViewboxSize
        {
            set
            {
                // Only the main text lets the view box size drive the viewport size.
                if (DocumentTextId == DocumentEditorTextId.mainText)
                {
                    this.ViewportSize = value;
                }
            }
        }

        public void load(WBEWordDocument document)
        {
            this._viewPaddingIp = 20; // add a margin at 20 IP over our edit area so that we can snap to the edges
            // The padding is converted from IP to display pixels before it reaches the engine,
            // which takes it as a float.
            double viewPadding = this.pixelsAndIPs.ipToPixels(this._viewPaddingIp);
            // round to a pixel value to avoid blurring issues
            viewPadding = Math.Round(viewPadding);
            this.webModel = document.createWebPresentation(this._webDelegate, (float)viewPadding, this.displayPixelsPerInch, false);
        }

        /// <summary>
        /// Reuses an existing presentation. _viewPaddingIp is not set here, so it keeps whatever
        /// value it already had.
        /// </summary>
        public void load(WBEWebPresentation textModel)
        {
            webModel = textModel;
        }

        public override Rect GetCursorRectInWholeView(Cursor cursor)
        {
            if (cursor != null)
            {
                // The engine gives the box in viewport pixels. It is converted to IP and shifted
                // by the scroll into whole-view coordinates, and a null cursor gives Rect.Empty.
                Rect cursorBox = this._webModel.getCursorBoxInViewPort(cursor);
                cursorBox = this.pixelsAndIPs.pixelsToIP(cursorBox);
                cursorBox.Offset(this.Scroll.X, this.Scroll.Y);
                return cursorBox;
            }

            return Rect.Empty;
        }

        protected override Rect GetAutoCorrectRectInWholeView(Cursor cursor, AutoCorrectRulesID autoCorrectRuleId)
        {
            if (cursor != null)
            {
                Rect cursorBox = this._webModel.getAutoCorrectBoxInViewPort(cursor, autoCorrectRuleId);
                cursorBox = this.pixelsAndIPs.pixelsToIP(cursorBox);
                cursorBox.Offset(this.Scroll.X, this.Scroll.Y);
                return cursorBox;
            }

            return Rect.Empty;
        }


        protected override bool CanEditGraphic(Cursor grCursor)
        {
            return false;
        }

        protected override Rect GetGraphicRectInWholeView(Cursor grCursor)
        {
            return GetSymbolRectInWholeView(grCursor);
        }

        protected override double GetSelectedTableBorderMaxMove(Cursor cursor)
        {
            if (cursor != null)
            {
                double result = this._webModel.getTableBorderMaxMove(cursor);
                // -1 is passed through unconverted as a marker from the engine. Other values go
                // from pixels to IP, and a null cursor gives 0.
                if (result != -1)
                {
                    result = this.pixelsAndIPs.pixelsToIP(result);
                }
                return result;
            }

            return 0;
        }

        protected override double GetSelectedTableBorderMinMove(Cursor cursor)
        {
            if (cursor != null)
            {
                double result = this._webModel.getTableBorderMinMove(cursor);
                if (result != -1)
                {
                    result = this.pixelsAndIPs.pixelsToIP(result);
                }

                return result;
            }

            return 0;
        }

        /// <summary>
        /// Returns (-1, -1) when there is no cursor. The presentation reports the point in viewport
        /// pixels; it is converted to IPs and shifted by the viewport origin into whole-view
        /// coordinates.
        /// </summary>
        protected override Point GetSelectedTableBorderPositionInWholeView(Cursor cursor)
        {
            if (cursor != null)
            {
                WBEPoint pos = this._webModel.getSelectedTableBorderPositonInViewPort(cursor);
                Point p = new Point(pos.x(), pos.y());
                p = this.pixelsAndIPs.pixelsToIP(p);
                p.Offset(Viewport.Left, Viewport.Top);
                return p;
            }

            return new Point(-1, -1);
        }

        public override bool CanStartFreeHandDrawOnPosition(Point position)
        {
            // No freehand for web.
            return false;
        }

        public override void EndFreeHandDrawing(FreeHandDrawViewModel model)
        {
            // No freehand for web.
        }

        public override void InsertCaption(CaptionEditor captionEditor)
        {
            // DOCX-8368 - for captions we only allow inline editing for web
            Model.insertInlineCaption(captionEditor);
        }

        public void InsertPageNumber(int startingPageNumber, NumberFormatProperty numberFormat,
            bool continueFromPrev)
        {
            _webModel.insertPageNumber(startingPageNumber, numberFormat, continueFromPrev);
        }

        /// <summary>
        /// These three helpers are the only place the ClippedViewModels.Count offset is added to a
        /// tile id. The indexer and UpdateSelection work with the shifted keys directly.
        /// </summary>
        private bool TryGetVisibleTile(int tileId, out WebTilesRowViewModel tileVM)
        {
            return _visibleTiles.TryGetValue(tileId + ClippedViewModels.Count, out tileVM);
        }

        private void UpdateVisibleTile(int tileId, WebTilesRowViewModel tileVM)
        {
            _visibleTiles[tileId + ClippedViewModels.Count] = tileVM;
        }

        private bool RemoveVisibleTile(int tileId)
        {
            return _visibleTiles.Remove(tileId + ClippedViewModels.Count);
        }

        /// <summary>
        /// Sub-tiles share the row view model of their parent, so one WebTilesRowViewModel is
        /// created per parent id. The view model is created by whichever tile info arrives first,
        /// parent or sub-tile.
        /// </summary>
        private void UpdateTile(WBEWebTileInfo tileInfo)
        {
            int modelTileId = tileInfo.isSubTile() ? tileInfo.getParentId() : tileInfo.getTileId();
            bool tileAdded = false;
            WebTilesRowViewModel tileVM;

            if (!TryGetVisibleTile(modelTileId, out tileVM))
            {
                tileVM = new WebTilesRowViewModel();
                UpdateVisibleTile(modelTileId, tileVM);

                // Selection overlay is computed only when the new entry comes from parent info. A
                // row first created by a sub-tile gets its selection later, through
                // UpdateSelection.
                if (!tileInfo.isSubTile())
                {
                    // we need also the selection for new parent tiles.
                    UpdateSelectionForTile(modelTileId, tileVM);
                }

                tileAdded = true;
            }

            // Each tile update tells table selection that the visible rects changed, whether or
            // not the tile is new.
            TableSelectionManager.VisibleRectsChanged(0, 0);

            if (tileInfo.isSubTile())
            {
                // Tile geometry comes in pixels and is converted with pixelsToIP. Selection rects
                // use twipsToIP instead.
                tileVM.UpdateFromSubTileInfo(tileInfo, pixelsAndIPs.pixelsToIP);
                QuareFen.Logging.Log.WriteDebug("WebView", "Update sub tile {2} at x: {3}, y: {0} height {1}", tileVM.Top, tileVM.Height, tileInfo.getTileId(), tileVM.Left);
            }
            else
            {
                tileVM.UpdateFromParentTileInfo(tileInfo, pixelsAndIPs.pixelsToIP);
                QuareFen.Logging.Log.WriteDebug("WebView", "Update row {2} at x: {3} y: {0} height {1}", tileVM.Top, tileVM.Height, modelTileId, tileVM.Left);
            }

            if (tileAdded)
            {
                // add the new tile to the view asynch
                _dispatcher.BeginInvoke(

                    new Action(() =>
                    {
                        QueryInvalidated?.Invoke(this, null);
                    }));
            }

            // Updates the background after every tile, because the editor view's background color
            // may be known only once tiles exist.
            UpdateBackgroundColor();
        }

        private void RemoveTile(int tileId)
        {
            // Listeners are invalidated only when the id was actually present, so removing an
            // unknown tile does nothing.
            if (RemoveVisibleTile(tileId))
            {
                QuareFen.Logging.Log.WriteDebug("WebView", "Removed row {0}", tileId);
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    QueryInvalidated?.Invoke(this, null);

                }));
            }
        }

        /// <summary>
        /// Uses the editor view's background color, or white when there is no presentation or no
        /// color. FromRgb makes the brush fully opaque whatever the source alpha.
        /// </summary>
        private void UpdateBackgroundColor()
        {
            if (OverwriteBackground == null)
            {
                quarefen.wordbe.Color zoomBackgroundColor = quarefen.wordbe.Color.White;

                if (webModel != null)
                {
                    var editorView = webModel.getEditorView();
                    if (editorView.hasBackgroundColor())
                    {
                        zoomBackgroundColor = new quarefen.wordbe.Color(editorView.getBackgroundColor());
                    }
                }

                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromRgb((byte)(zoomBackgroundColor.getRed()), (byte)(zoomBackgroundColor.getGreen()), (byte)(zoomBackgroundColor.getBlue()));
                Background = new SolidColorBrush(mediaColor);
            }
            else
            {
                Background = OverwriteBackground;
            }
        }

        protected override void updateScroll(uint flags)
        {
            // Nothing happens with no flags or before a presentation is loaded, and in that case
            // the base update is skipped too.
            if (flags == 0 || _webModel == null)
            {
                return;
            }

            base.updateScroll(flags);
            bool updateWholeQuery = false;
            // A view size change means a full re-query. Because of that, the lighter
            // VisibleRectsChanged call below is skipped, and QueryInvalidated is raised at the
            // end.
            if ((flags & ViewSizeChangedFlag) != 0)
            {
                updateWholeQuery = true;
            }

            bool wholeWidthChanged = (flags & WholeWidthChangedFlag) != 0;
            bool wholeHeightChanged = (flags & WholeHeightChangedFlag) != 0;
            bool scrollChanged = (flags & ScrollChangedFlag) != 0;
            if (scrollChanged || wholeWidthChanged || wholeHeightChanged)
            {
                // For example, flags 1 calls VisibleRectsChanged and UpdateViewportAsync. Flags 9
                // skips VisibleRectsChanged but still schedules the viewport update and raises
                // QueryInvalidated.
                if (!updateWholeQuery)
                {
                    TableSelectionManager?.VisibleRectsChanged(0, 0);
                }
            }

            if (scrollChanged)
            {
                UpdateViewportAsync();
            }

            // Both the Extent property notification and the ExtentChanged event fire, since
            // listeners may use either one.
            if (wholeWidthChanged || wholeHeightChanged)
            {
                this.NotifyPropertyChanged("Extent");
                ExtentChanged?.Invoke(this, null);
            }

            if (updateWholeQuery)
            {
                if (QueryInvalidated != null)
                {
                    QueryInvalidated(this, null);
                }
            }
        }

        private void UpdateViewportAsync()
        {
            // Running UpdateViewport asynchronously could create racing conditions with the code from RefreshFromModel
            // but it also saves performance
            _dispatcher.BeginInvoke(new Action(UpdateViewport));
        }

        protected override void UpdateViewport()
        {
            // Only Y is synced back from the base Scroll. Horizontal offset lives only in
            // _webScroll.
            if (_webScroll.Y != Scroll.Y)
            {
                _webScroll.Y = Scroll.Y;
                NotifyPropertyChanged("WebScroll");
            }

            base.UpdateViewport();
        }

        protected override void RefreshFromModel()
        {
            base.RefreshFromModel();
            // After a model refresh, the extent and the margin, which depends on DocumentTextId,
            // are both re-announced.
            NotifyPropertyChanged("Extent");
            NotifyPropertyChanged("WebViewMargin");
            ExtentChanged?.Invoke(this, null);
        }

        private void UpdateSelectionForTile(int modelTileId, WebTilesRowViewModel tileVM)
        {
            if(_webModel == null)
            {
                return;
            }

            RectFVector selectionRects = _webModel.getSelectionRectsForTile(modelTileId);

            // Selection rects come in twips, unlike tile geometry, which comes in pixels.
            tileVM.UpdateSelectionOverlay(selectionRects, pixelsAndIPs.twipsToIP);
        }

        private void UpdateSelectionForTile(int modelTileId)
        {
            if (TryGetVisibleTile(modelTileId, out WebTilesRowViewModel tileVM))
            {
                UpdateSelectionForTile(modelTileId, tileVM);
            }
        }

        protected override void UpdateSelection(bool selectionInViewChanged)
        {
            base.UpdateSelection(selectionInViewChanged);
            if (_webModel == null)
            {
                return;
            }

            foreach (int modelTileId in _visibleTiles.Keys)
            {
                // Keys are shifted back to engine ids here. UpdateSelectionForTile shifts them
                // again when it looks up the tile.
                int tileId = modelTileId - ClippedViewModels.Count;
                UpdateSelectionForTile(tileId);
            }
        }

        /// <summary>
        /// Scrolls just enough to bring the rect inside the viewport minus GetScrollMargin on each
        /// side. The vertical top check runs after the bottom check and includes deltaY, so the top
        /// edge wins when the rect is taller than the room available.
        /// </summary>
        protected override void ScrollToRect(Rect scrollToRect)
        {
            if (!IsScrollable)
            {
                return;
            }

            double deltaX = 0;
            double deltaY = 0;

            // scroll so that :
            // -left margin distance at the right view side
            // -top margin distance at the top view side
            double VisualMarginIp = GetScrollMargin();

            if (scrollToRect.Bottom > Viewport.Bottom - VisualMarginIp)
            {
                // For example, with Viewport 0..500, margin 20 and rect 100..700, the bottom gives
                // deltaY 220. The top check then sees 100 < 240, adds -140, and deltaY becomes 80.
                deltaY = scrollToRect.Bottom - (Viewport.Bottom - VisualMarginIp);
            }

            if (scrollToRect.Top < Viewport.Top + deltaY + VisualMarginIp)
            {
                deltaY += scrollToRect.Top - (Viewport.Top + deltaY + VisualMarginIp);
            }

            // The horizontal checks add WebScroll.X to the viewport edges, because the X offset is
            // kept in _webScroll rather than in Scroll.
            if (scrollToRect.Right > Viewport.Right - VisualMarginIp + WebScroll.X)
            {
                deltaX = scrollToRect.Right - (Viewport.Right - VisualMarginIp + WebScroll.X);
            }

            if (scrollToRect.Left < Viewport.Left + deltaX + VisualMarginIp + WebScroll.X)
            {
                deltaX += scrollToRect.Left - (Viewport.Left + deltaX + VisualMarginIp + WebScroll.X);
            }

            Point scrollToPoint = WebScroll;
            scrollToPoint.X += deltaX;
            scrollToPoint.Y += deltaY;

            // The new point goes through the WebScroll setter, so its clamping to 0..(WholeWidth -
            // ViewportWidth) still applies.
            WebScroll = scrollToPoint;
        }

        /// <summary>
        /// Deferred to the dispatcher so that it runs after pending layout work. The check for
        /// Model runs only then, when the sub-view may already have been closed.
        /// </summary>
        public override void MakeSelectionVisible(bool staticStartBeVisible = false)
        {
            _dispatcher.BeginInvoke(new Action(() =>
            {
                MakeSelectionVisibleIfSubViewIsStillOpened(staticStartBeVisible);
            }), DispatcherPriority.Normal);
        }

        private void MakeSelectionVisibleIfSubViewIsStillOpened(bool staticStartBeVisible)
        {
            if (this.Model != null)
            {
                base.MakeSelectionVisible(staticStartBeVisible);
            }
        }

        /// <summary>
        /// Ignores the rectangle. It returns every visible tile key plus the overlay indexes
        /// 0..Count-1, or nothing before a presentation is loaded.
        /// </summary>
        public IEnumerable<int> Query(Rect rectangle)
        {
            if (_webModel == null)
            {
                return new List<int>();
            }

            var allItemsIds = Enumerable.Range(0, this.ClippedViewModels.Count);
            return _visibleTiles.Keys.ToList().Union(allItemsIds);
        }

        public object this[int index]
        {
            get
            {
                // Indexes below the overlay count return overlays. Any other index is treated as a
                // tile key and gives null when no such tile is visible.
                if (index < ClippedViewModels.Count)
                {
                    return ClippedViewModels[index];
                }

                WebTilesRowViewModel tileVM = null;
                _visibleTiles.TryGetValue(index, out tileVM);
                return tileVM;
            }
            set
            {
                // Theoretically not used for ViewModelsCollection;
            }
        }

        /// <summary>
        /// Raised from updateScroll and RefreshFromModel. QueryInvalidated is raised asynchronously
        /// after a tile is added or removed, and synchronously on a view size change.
        /// </summary>
        public event EventHandler ExtentChanged;
        public event EventHandler QueryInvalidated; // when there is a visibility change

        public override void GotoBookmark(Bookmark bookmark)
        {
            // Goes to the bookmark's range as a whole, passing both its start and end positions.
            TDTextRange bookmarkRange = Model.getEditorView().getBookmarkRange(bookmark.name);

            // set the start of the bookmark to be visible
            this.GoTo(bookmarkRange.getStartPosition(), bookmarkRange.getEndPosition(), false);
        }

        /// <summary>
        /// Only tiles that are visible now are affected. A row added later starts with its own
        /// default overlay state.
        /// </summary>
        protected override void HideSelectionOverlay(bool hideSelection)
        {
            foreach (var tileVM in this._visibleTiles)
            {
                tileVM.Value.HideSelectionOverlay = hideSelection;
            }
        }

        protected override void ZoomWithCenterStarted(ZoomAndCenter value)
        {
            base.ZoomWithCenterStarted(value);

            // The overlay stays visible only when the zoom also scrolls. Otherwise it is hidden
            // until ZoomWithCenterCompleted shows it again.
            HideSelectionOverlay(!value.ZoomingWithScroll);
        }

        protected override void ZoomWithCenterCompleted(ZoomAndCenter value)
        {
            base.ZoomWithCenterCompleted(value);

            // The zoom is applied only on completion, using the final zoom, center and start
            // center, and then the overlay is shown.
            this.SetZoom((float)value.Zoom, value.Center, value.StartCenter);
            HideSelectionOverlay(false);
        }

        /// <summary>
        /// Defines if the editing flow should be scrollable to allow scrolling the insertion caret outside of the visible screen. This happens especially for headers/footers.
        /// </summary>
        public override bool IsScrollable
        { 
            get
            {
                // Both conditions must hold: the view shows the main text and the base class
                // allows scrolling.
                return DocumentTextId == DocumentEditorTextId.mainText && base.IsScrollable;
            }
        }

        public bool IsMainWebView => DocumentTextId == DocumentEditorTextId.mainText;


        #region IList implementation
        int System.Collections.IList.Add(object value)
        {
            // Theoretically not used for ViewModelsCollection
            return 0;
        }

        void System.Collections.IList.Clear()
        {
            // Theoretically not used for ViewModelsCollection
        }

        bool System.Collections.IList.Contains(object value)
        {
            // Theoretically not used for ViewModelsCollection
            return false;
        }

        int System.Collections.IList.IndexOf(object value)
        {
            // Theoretically not used for ViewModelsCollection
            return 0;
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            // Theoretically not used for ViewModelsCollection
        }

        void System.Collections.IList.Remove(object value)
        {
            // Theoretically not used for ViewModelsCollection
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            // Theoretically not used for ViewModelsCollection
        }

        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            // Theoretically not used for ViewModelsCollection
        }

        bool System.Collections.IList.IsFixedSize => false;

        bool System.Collections.IList.IsReadOnly => true;

        bool System.Collections.ICollection.IsSynchronized => false;

        object System.Collections.ICollection.SyncRoot => null;

        /// <summary>
        /// Reports 32767 items rather than a real count. Entries are found through Query and the
        /// indexer, which returns null for keys with no tile.
        /// </summary>
        int System.Collections.ICollection.Count => Int16.MaxValue;

        #endregion

        #region ISpatialItemsSource implementations
        /// <summary>
        /// Measured in whole-view units and rounded to pixel values through the base properties.
        /// </summary>
        public Rect Extent
        {
            get
            {
                return new Rect(0, 0, RoundedWholeWidthToPx, RoundedWholeHeightToPx);
            }
        }

        #endregion
        /// <summary>
        /// Enumeration yields nothing, so items are reached only through Query and the indexer.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            yield break;
        }

        #region WebPresentationDelegate

        /// <summary>
        /// Receives engine callbacks and forwards them to the owning view model. Most forwarding
        /// uses synchronous Dispatcher.Invoke, which blocks the caller until the UI thread has run
        /// the work.
        /// </summary>
        sealed class WebPresentationDelegate : WBEWebPresentationDelegate
        {
            private WordWebViewModel _myVM;

            public WebPresentationDelegate(WordWebViewModel myMV)
            {
                _myVM = myMV;
            }

            /// <summary>
            /// Clearing the back-reference turns later callbacks into no-ops. This is why _myVM is
            /// checked with ?. again inside the dispatched lambdas.
            /// </summary>
            public void willCloseDocument()
            {
                _myVM = null;
            }

            public override void selectionChanged()
            {
                if (_myVM == null)
                {
                    return;
                }

                // When commands can run, the cursor is updated synchronously. Otherwise the update
                // is queued through the document view model, and PostSelectionChanged is called in
                // both cases.
                if (_myVM.DocumentViewModel.CanExecuteAnyCommand)
                {
                    _myVM._dispatcher.Invoke(_myVM.UpdateCursorFromModel);
                }
                else
                {
                    _myVM.DocumentViewModel.postOnUiThread(_myVM.UpdateCursorFromModel);
                }

                _myVM.PostSelectionChanged();
            }

            public override void postOnUiThread(WBERunnable runnable)
            {
                _myVM?.DocumentViewModel.postOnUiThread(runnable);
            }

            public override void updateScroll(uint flags)
            {
                // Runs updateScroll on the UI thread, where its flags become notifications and
                // events.
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.updateScroll(flags);
                });
            }

            public override void showUntrackedOperationMessage()
            {
            }

            public override void updateTile(WBEWebTileInfo tileInfo)
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.UpdateTile(tileInfo);
                });
            }

            public override void removeTileFromView(int tileId)
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.RemoveTile(tileId);
                });
            }

            public override void refreshSelection()
            {
                // not used for now
            }

            public override void subDocumentHeightChanged()
            {
            }

            public override void formattingSymbolsVisibilityChanged()
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.NotifyPropertyChanged("IsShowingFormatingSymbols");
                });
            }

            public override void updateAppliedCorrections()
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.UpdateAppliedCorrections();
                });
            }

            public override void didApplyAutocorrect()
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM.CursorViewModel.TextEditor.NotifyTextChanged();
                });
            }

            public override void updateTrackingVisualMode(TrackingVisualMode mode, bool simpleMarkup)
            {
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM.DocumentViewModel.TrackChangesVisualizationMode = mode;
                    _myVM.DocumentViewModel.IsShowingTrackChangesSimpleMarkup = simpleMarkup;
                });
            }
        }
        #endregion

        #region WebTableSelectionModels

        internal class WordWebTableSelectionModel : ITableSelectionModel
        {
            private WordWebViewModel ViewModel;

            public WordWebTableSelectionModel(WordWebViewModel vm)
            {
                ViewModel = vm;
            }

            public List<ITableSelectionAndMoveDelegate> GetTableSelectionInfos(int rectIdx)
            {
                // Returns an empty list while the document cannot yet run loading commands, and
                // also when the presentation has no table selection infos.
                if (!ViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.LoadingCommand))
                {
                    // docuemnt is not ready yet for select
                    return new List<ITableSelectionAndMoveDelegate>();
                }

                quarefen.wordbe.TableSelectionInfos infos = ViewModel?.webModel?.getTableSelectionInfos();
                if (infos == null)
                {
                    return new List<ITableSelectionAndMoveDelegate>();
                }

                // Each info is wrapped with the same rectIdx and the owning view model.
                return infos.Select((info) => (ITableSelectionAndMoveDelegate)new WordTableSelectionAndMoveDelegate(ViewModel, rectIdx, info)).ToList();
            }
        }

        #endregion

        /// <summary>
        /// Spatial list for the unclipped overlays: table selection, table of contents and
        /// autocorrect. Its extent comes from the owner's whole size.
        /// </summary>
        public class ViewModelsCollection : System.Collections.IList, WordApp.Views.ZoomableCanvas.ISpatialItemsSource
        {
            public WordWebViewModel VM { get; set; }
            public List<object> ViewModels = new List<object>();

            public ViewModelsCollection(WordWebViewModel vm)
            {
                VM = vm;
                // Re-raises the owner's events with this collection as the sender, so a layout
                // change in the web view also refreshes these overlays.
                vm.ExtentChanged += Vm_ExtentChanged;
                vm.QueryInvalidated += Vm_QueryInvalidated;
            }

            private void Vm_QueryInvalidated(object sender, EventArgs e)
            {
                QueryInvalidated?.Invoke(this, null);
            }

            private void Vm_ExtentChanged(object sender, EventArgs e)
            {
                ExtentChanged?.Invoke(this, null);
            }

            #region ISpatialItemsSource implementations
            public Rect Extent
            {
                get
                {
                    return new Rect(0, 0, VM.RoundedWholeWidthToPx, VM.RoundedWholeHeightToPx);
                }
            }

            /// <summary>
            /// Ignores the rectangle and returns every index, so each overlay is always queried.
            /// </summary>
            public IEnumerable<int> Query(Rect rectangle)
            {
                return Enumerable.Range(0, this.ViewModels.Count);
            }

            public event EventHandler ExtentChanged;
            public event EventHandler QueryInvalidated;

            #endregion

            #region IList implementations
            public bool IsReadOnly => true;

            public bool IsFixedSize => false;

            /// <summary>
            /// Reports 32767 like the owner. The indexer returns null for any index past the real
            /// list.
            /// </summary>
            public int Count => Int16.MaxValue;

            public object SyncRoot => null;

            public bool IsSynchronized => false;

            public object this[int index]
            {
                get
                {
                    if (index >= ViewModels.Count)
                    {
                        return null;
                    }

                    return ViewModels[index];
                }
                set
                {
                    // Theoretically not used for ViewModelsCollection;
                }
            }

            /// <summary>
            /// Appends the item and raises QueryInvalidated so listeners re-query. It returns the
            /// new item's index.
            /// </summary>
            public int Add(object value)
            {
                ViewModels.Add(value);
                // notify something in the list changed.
                QueryInvalidated?.Invoke(this, null);
                return ViewModels.Count - 1;
            }

            public void Clear()
            {
                // Theoretically not used for ViewModelsCollection;
            }

            public bool Contains(object value)
            {
                // Theoretically not used for ViewModelsCollection;
                return false;

            }

            public int IndexOf(object value)
            {
                // Theoretically not used for ViewModelsCollection;
                return 0;

            }

            public void Insert(int index, object value)
            {
                // Theoretically not used for ViewModelsCollection;
            }

            public void Remove(object value)
            {
                // Theoretically not used for ViewModelsCollection;
            }

            public void RemoveAt(int index)
            {
                // Theoretically not used for ViewModelsCollection;
            }

            public void CopyTo(Array array, int index)
            {
                // Theoretically not used for ViewModelsCollection;
            }

            #endregion

            /// <summary>
            /// Yields nothing. Items are reached only through Query and the indexer.
            /// </summary>
            public System.Collections.IEnumerator GetEnumerator()
            {
                yield break;
            }
        }
    }
}
