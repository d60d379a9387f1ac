/*
 * Presents a document as a sequence of rectangles drawn by a WBETextInRectsPresentation model. It
 * keeps one child view model per rectangle index for the range the model reports as cached. Each
 * viewport change loads that range, creates or repositions the children, refreshes thumbnails and
 * then tiles, updates selection overlays, and may queue removal of children that fell outside the
 * range. Geometry from the model is relative to a rectangle and given in pixels (overlays in
 * twips), so it is offset by the rectangle's position and scaled through pixelsAndIPs. A nested
 * delegate receives the model's callbacks and moves them onto the UI thread. A table selection
 * model feeds per-rectangle table infos to the TableSelectionManager.
 */
using QuareFen;
using MiraLor.Input;
using quarefen.wordbe;
using MiraLor.Utils;
using MiraLor.MSValidation;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.Utils;
using IDispatcherOperation = WordApp.Utils.IDispatcherOperation;

namespace WordApp.PageView
{
    public class WordTextInRectsViewModel : WordBasePresenterViewModel
    {
        private WBETextInRectsPresentation _textRectsModel;

        protected WBETextInRectsPresentation TextRectsModel
        {
            get { return _textRectsModel; }
            set
            {
                // Assigning a new model also sets the base Model, so both references stay the same
                // object.
                if (_textRectsModel != value)
                {
                    _textRectsModel = value;
                    this.Model = value;
                }
            }
        }

        public WordTextInRectsViewModel(WordDocumentViewModel documentVM, ViewCommands commandsPolicy) :
            base(documentVM, commandsPolicy)
        {
            // The manager reads table infos through the adapter defined at the bottom of this
            // class and reports back via TableSelectionInfosReady.
            TableSelectionManager = new TableSelectionTaskManager(new WordTextInRectsTableSelectionModel(this),
                TableSelectionInfosReady);
        }

        public override Point ScrollForUIElements
        {
            get { return Scroll; }
        }

        /// <summary>
        /// The model gives the cursor box relative to its rectangle, so it is shifted by that
        /// rectangle's top-left corner and then converted. For example, a box at (50, 30) in a
        /// rectangle at (0, 1200) becomes (50, 1230) pixels before conversion. A page index at or
        /// beyond the rectangle count yields Rect.Empty.
        /// </summary>
        public override Rect GetCursorRectInWholeView(Cursor cursor)
        {
            if (cursor != null && cursor.getPageIdx() < _textRectsModel.getRectsCount())
            {
                int pageIndex = cursor.getPageIdx();

                Rect pageRect = _textRectsModel.getRectInWholeView(pageIndex);
                Rect cursorRect = _textRectsModel.getCursorBoxInRect(cursor);

                cursorRect.Offset(pageRect.Left, pageRect.Top);
                cursorRect = pixelsAndIPs.pixelsToIP(cursorRect);
                return cursorRect;
            }
            return Rect.Empty;
        }

        /// <summary>
        /// Uses the same offset-then-convert steps as the cursor rectangle, but without the bound
        /// check on the page index.
        /// </summary>
        protected override Rect GetAutoCorrectRectInWholeView(Cursor cursor,
            AutoCorrectRulesID autoCorrectRuleId)
        {
            if (cursor != null)
            {
                int pageIndex = cursor.getPageIdx();
                Rect pageRect = _textRectsModel.getRectInWholeView(pageIndex);
                Rect autoCorrectRect = _textRectsModel.getAutoCorrectBoxInRect(cursor, autoCorrectRuleId);
                autoCorrectRect.Offset(pageRect.Left, pageRect.Top);
                autoCorrectRect = pixelsAndIPs.pixelsToIP(autoCorrectRect);
                return autoCorrectRect;
            }
            return Rect.Empty;
        }

        protected override Point GetSelectedTableBorderPositionInWholeView(Cursor cursor)
        {
            if (cursor != null)
            {
                int pageIndex = cursor.getPageIdx();

                WBEPoint borderPosInRect = _textRectsModel.getSelectedTableBorderPositonInRect(cursor);
                Point borderPos = new Point(borderPosInRect.x(), borderPosInRect.y());
                var pageRect = _textRectsModel.getRectInWholeView(pageIndex);
                borderPos.Offset(pageRect.TopLeft.X, pageRect.TopLeft.Y);

                borderPos = pixelsAndIPs.pixelsToIP(borderPos);

                return borderPos;
            }
            // (-1, -1) serves as the "no position" result when there is no cursor.
            return new Point(-1, -1);
        }

        protected override double GetSelectedTableBorderMinMove(Cursor cursor)
        {
            if (cursor != null)
            {
                double result = _textRectsModel.getTableBorderMinMove((Cursor)cursor);
                // The model's -1 is passed through unconverted so that it stays recognisable. A
                // null cursor gives 0 instead.
                if (result != -1)
                {
                    result = pixelsAndIPs.pixelsToIP(result);
                }
                return result;
            }
            return 0;
        }

        protected override double GetSelectedTableBorderMaxMove(Cursor cursor)
        {
            if (cursor != null)
            {
                double result = _textRectsModel.getTableBorderMaxMove((Cursor)cursor);
                if (result != -1)
                {
                    result = pixelsAndIPs.pixelsToIP(result);
                }
                return result;
            }
            return 0;
        }

        protected override void UpdateCompositionDecoration()
        {
            // Before any range has loaded, both bounds are -1. The single pass with -1 then finds
            // no child and does nothing.
            for (int i = _firstCachedRect; i <= _lastCachedRect; i++)
            {
                UpdateComposingDecorationForRect(i);
            }
        }

        /// <summary>
        /// Clears the decoration when the composing range is empty or has no text positions inside
        /// this rectangle.
        /// </summary>
        private void UpdateComposingDecorationForRect(int rectIdx)
        {
            TextInRectViewModel rectVm = getRectVM(rectIdx);
            if (rectVm == null)
            {
                return;
            }

            var composingRange = ComposingRange;
            if (composingRange.Start < composingRange.End)
            {
                TextPositionsInfos textPositions = _textRectsModel.getTextPositions(rectIdx, 
                    composingRange.Start, composingRange.End);
                
                if (textPositions.Count > 0)
                {
                    rectVm.CompositionTextPositions = textPositions;
                }
                else
                {
                    rectVm.CompositionTextPositions = null;
                }
            }
            else
            {
                rectVm.CompositionTextPositions = null;
            }
        }
  
        internal virtual bool TryGetChild(int index, out TextInRectViewModel child)
        {
            return _cachedRects.TryGetValue(index, out child);
        }

        internal virtual void SetChild(int index, TextInRectViewModel child)
        {
            _cachedRects[index] = child;
        }

        /// <summary>
        /// Returns null outside the cached range, even if the dictionary still holds a child that
        /// is waiting for removal.
        /// </summary>
        internal TextInRectViewModel getRectVM(int i)
        {
            TextInRectViewModel result = null;
            if (i >= _firstCachedRect && i <= _lastCachedRect)
            {
                TryGetChild(i, out result);
            }

            return result;
        }

        protected virtual void RefreshRectTiles(uint fromRect, uint toRect, bool thumbs)
        {
            // If there are no rectangles, nothing is refreshed, not even overlays or the table
            // manager.
            int rectCount = _textRectsModel.getRectsCount();
            if (rectCount <= 0)
            {
                return;
            }

            // Holds the last valid index, and both bounds are clamped to it. For example, with 5
            // rectangles and a request of 3..10 the loop covers 3..4; a request of 7..9 collapses
            // to 4..4.
            var minRectIdx = (uint)(rectCount - 1);
            uint fr = Math.Min(fromRect, minRectIdx);
            uint tr = Math.Min(toRect, minRectIdx);
            for (uint i = fr; i <= tr; i++)
            {
                TextInRectViewModel rectVm = null;

                // Only rectangles that already have a child get tiles. Composition decoration is
                // still updated for every index in the range.
                if (TryGetChild((int)i, out rectVm))
                {
                    try
                    {
                        RefreshRect(i);
                        if (thumbs)
                        {
                            TilesVector thumbv = _textRectsModel.getThumbsForPage((int)i);
                            if (thumbv.Count > 0)
                            {
                                // Thumbnails and tiles come in pixels, hence pixelsToIP. Selection
                                // overlays use twipsToIP instead.
                                rectVm.UpdateThumbs(thumbv, pixelsAndIPs.pixelsToIP);
                            }
                        }
                        else
                        {
                            TilesVector tiles = _textRectsModel.getTilesForPage((int)i);
                            if (tiles.Count > 0)
                            {
                                rectVm.UpdateTiles(tiles, pixelsAndIPs.pixelsToIP);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // RT15-498 to prevent showing a critical window
                    }
                }
                UpdateComposingDecorationForRect((int)i);
            }

            // Overlays use the clamped range, but the table manager below receives the range as
            // requested.
            RefreshRectSelectionOverlay((int)fr, (int)tr);
            TableSelectionManager?.VisibleRectsChanged((int)fromRect, (int)toRect);
        }

        protected virtual void RefreshRectSelectionOverlay(int fromRect, int toRect)
        {
            for (int i = fromRect; i <= toRect; i++)
            {
                TextInRectViewModel rectVm = null;

                if (TryGetChild(i, out rectVm))
                {
                    try
                    {
                        RectFVector rects = _textRectsModel.getSelectionOverlays(i);
                        rectVm.UpdateSelectionOverlay(rects, pixelsAndIPs.twipsToIP);
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        protected override void HideSelectionOverlay(bool hideSelection)
        {
            // Acts on the visible range rather than the cached range.
            int firstVis = _textRectsModel.getFirstVisibleRect();

            int lastVis = _textRectsModel.getLastVisibleRect();
            for (int i = firstVis; i <= lastVis; i++)
            {
                TextInRectViewModel rectVm = null;

                if (TryGetChild(i, out rectVm))
                {
                    try
                    {
                        rectVm.HideSelectionOverlay = hideSelection;
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
        }

        protected override void UpdateSelection(bool selectionInViewChanged)
        {
            base.UpdateSelection(selectionInViewChanged);

            int firstVis = _textRectsModel.getFirstVisibleRect();
            // A negative first index means nothing is visible. The base selection update has
            // already run by this point.
            if (firstVis < 0)
            {
                return;
            }

            int lastVis = _textRectsModel.getLastVisibleRect();
            RefreshRectSelectionOverlay(firstVis, lastVis);
        }

        /// <summary>
        /// Hook for subclasses, called before each rectangle's tiles are fetched. It does nothing
        /// here.
        /// </summary>
        protected virtual void RefreshRect(uint rectIdx)
        {
        }

        protected override void UpdateViewport()
        {
            // Viewport changes are ignored until a model has been assigned.
            if (_textRectsModel == null)
            {
                return;
            }

            base.UpdateViewport();
            updateVisibleRects();
        }

        /// <summary>
        /// Returns true only when the cached range changed and the children were rebuilt.
        /// </summary>
        protected virtual bool updateVisibleRects()
        {
            int first = _textRectsModel.getFirstCachedRect();
            int last = _textRectsModel.getLastCachedRect();
            return loadCachedRects(first, last);
        }

        protected Rect rectInPixels(int idx)
        {
            Rect r = _textRectsModel.getRectInWholeView(idx);
            // Width and height are floored while the position is kept, e.g. 612.7 becomes 612.
            r.Width = Math.Floor(r.Width);
            r.Height = Math.Floor(r.Height);
            return r;
        }

        internal virtual TextInRectViewModel createTextInRectViewModel(int index)
        {
            return new TextInRectViewModel(this, index);
        }

        protected virtual void refreshCachedRectsPositions()
        {
            if (_firstCachedRect < 0 || _lastCachedRect < 0)
            {
                return;
            }

            /*
             * Update child ViewModels for cached rects
             */
            for (int i = _firstCachedRect; i <= _lastCachedRect; i++)
            {
                TextInRectViewModel vm = null;
                // An existing child is reused. A new one gets the twips scaler and is stored only
                // after its rectangle has been set.
                bool fromCache = TryGetChild(i, out vm);
                if (!fromCache)
                {
                    vm = createTextInRectViewModel(i);
                    vm.TwipsToIPScaler = pixelsAndIPs.twipsToIP;
                }

                Rect rect = pixelsAndIPs.pixelsToIP(rectInPixels(i));
               
                // The table manager is told only about rectangles whose position actually changed.
                if (rect != vm.rect)
                {
                    vm.rect = rect;

                    TableSelectionManager?.VisibleRectsChanged(i, i);
                }

                if (!fromCache)
                {
                    SetChild(i, vm);
                }

                // An index back in range must not be dropped by a removal that is still pending
                // from an earlier load.
                _rectsForRemove.Remove(i);
            }
        }

        /// <summary>
        /// Indices of children to drop. It accumulates across loads and is emptied by the queued
        /// removal operation.
        /// </summary>
        private HashSet<int> _rectsForRemove = new HashSet<int>();

        internal virtual IEnumerable<int> CalculateRectsForRemove(int firstCachedRect, int lastCachedRect)
        {
            // The query is lazy over the dictionary's keys. It is consumed at once by UnionWith,
            // before the dictionary changes.
            return _cachedRects.Keys.Where(k => k < firstCachedRect || k > lastCachedRect);
        }

        internal virtual void RemoveRect(int index)
        {
            _cachedRects.Remove(index);
            TableSelectionVM.Remove(index);
        }

        /// <summary>
        /// -1 in both fields means no range has been loaded.
        /// </summary>
        internal int _firstCachedRect = -1;
        internal int _lastCachedRect = -1;
        internal readonly Dictionary<int, TextInRectViewModel> _cachedRects = new Dictionary<int, TextInRectViewModel>();

        /// <summary>
        /// Queued removal of out-of-range children, kept so it can be aborted or awaited.
        /// </summary>
        private IDispatcherOperation _removeOperation;

        /// <summary>
        /// Rebuilds the cached view models if necessary.
        /// </summary>
        /// <param name="firstCachedRect"></param>
        /// <param name="lastCachedRect"></param>
        /// <returns>Returns true if new cached view models have been built.</returns>
        private bool loadCachedRects(int firstCachedRect, int lastCachedRect)
        {
            // Same range as before: no work is done and the method returns false.
            if (_firstCachedRect == firstCachedRect && _lastCachedRect == lastCachedRect)
            {
                return false;
            }

            if (_removeOperation != null)
            {
                // If the pending removal cannot be aborted, this waits for it to finish, because
                // it enumerates and clears the same set that is extended next.
                if (!_removeOperation.Abort())
                {
                    _removeOperation.Wait();
                }
            }
            
            _rectsForRemove.UnionWith(CalculateRectsForRemove(firstCachedRect, lastCachedRect));

            // Stored before the refresh calls, which read these fields.
            _firstCachedRect = firstCachedRect;
            _lastCachedRect = lastCachedRect;

            refreshCachedRectsPositions();

            // Thumbnails are refreshed first, then full tiles, over the same range.
            RefreshRectTiles((uint) _firstCachedRect, (uint) _lastCachedRect, true);
            RefreshRectTiles((uint) _firstCachedRect, (uint) _lastCachedRect, false);
            
            // Removal is queued only when the model reports the whole document as wrapped.
            // Otherwise the indices stay pending and their children remain in the dictionary.
            if (_textRectsModel.isWholeDocumentWrapped())
            {
                // Queued at Normal priority, so it runs after the current dispatcher work.
                _removeOperation = _dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                {
                    foreach (int rect in _rectsForRemove)
                    {
                        RemoveRect(rect);
                    }
                    _rectsForRemove.Clear();
                });
            }

            return true;
        }

        public override void closeDocument()
        {
            base.closeDocument();

            // Drops all children and aborts any pending removal.
            _cachedRects?.Clear();
            
            if (_removeOperation != null)
            {
                _removeOperation.Abort();
            }
        }

        public override bool CanStartFreeHandDrawOnPosition(Point position)
        {
            return false;
        }

        public override void InsertCaption(CaptionEditor captionEditor)
        {
            Model.insertInlineCaption(captionEditor);
        }

        public override void EndFreeHandDrawing(FreeHandDrawViewModel model)
        {
        }

        public override void GotoBookmark(Bookmark bookmark)
        {
        }

        protected override Rect GetGraphicRectInWholeView(Cursor grCursor)
        {
            if (grCursor != null)
            {
                int pageIndex = grCursor.getPageIdx();
                Rect graphicRect = _textRectsModel.getGraphicRectInRect(grCursor);
                Rect firstPageRect = _textRectsModel.getRectInWholeView(pageIndex);

                graphicRect.Offset(firstPageRect.Left, firstPageRect.Top);
                graphicRect = pixelsAndIPs.pixelsToIP(graphicRect);
                return graphicRect;
            }
            return Rect.Empty;
        }
        
        /// <summary>
        /// Receives the model's callbacks and moves them onto the UI thread, either blocking
        /// through the dispatcher's Invoke or queuing through postOnUiThread. After
        /// willCloseDocument clears the view model reference, the null checks make later callbacks
        /// do nothing.
        /// </summary>
        internal class TextInRectPresentationDelegate : WBETextInRectsPresentationDelegate
        {
            private WordTextInRectsViewModel _myVM;

            public TextInRectPresentationDelegate(WordTextInRectsViewModel myVM)
            {
                _myVM = myVM;
            }

            public virtual void willCloseDocument()
            {
                _myVM = null;
            }


            public override void selectionChanged()
            {
                if (_myVM == null)
                {
                    return;
                }
				
				// When commands can run, the cursor is updated synchronously; otherwise the update
				// is queued. Either way, PostSelectionChanged follows.
				if (_myVM.DocumentViewModel.CanExecuteAnyCommand)
                {
                    _myVM?._dispatcher.Invoke(_myVM.UpdateCursorFromModel);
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
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM?.updateScroll(flags);
                });
            }


            public override void redrawRects(uint fromRect, uint toRect, bool isThumb)
            {
                // The redraw is queued. For full tiles (not thumbnails), ink is also cleared, with
                // the end bound passed as toRect + 1.
                _myVM?.DocumentViewModel?.postOnUiThread(() =>
                {
                    _myVM?.RefreshRectTiles(fromRect, toRect, isThumb);

                    if (!isThumb)
                    {
                        _myVM?.ShapeInkEditor?.ClearInk((int) fromRect, (int) toRect + 1);
                    }
                });
            }

            private TimeoutToolTip _untrackedOperationTooltip;
            /// <summary>
            /// Built on first use, placed below the active view's cursor view with a 4000 timeout
            /// value, and reused afterwards.
            /// </summary>
            private TimeoutToolTip UntrackedOperationTooltip
            {
                get
                {
                    if(_untrackedOperationTooltip == null)
                    {
                        _untrackedOperationTooltip = new TimeoutToolTip(4000)
                        {
                            Content = OfficeSuite.Localization.LocalizersRegistry.Localize("Label_UntrackedOperationMessage"),
                            Placement = PlacementMode.Bottom,
                            Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.LightYellow),
                            PlacementTarget = (_myVM.ActiveView as WordApp.BaseWordView.WordBaseView).GetCursorView(),
                            StaysOpen = false
                        };
                        _untrackedOperationTooltip.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "UntrackedOperationWarning");
                    }
                    return _untrackedOperationTooltip;
                }
            }

            public override void showUntrackedOperationMessage()
            {
                // Queued on the UI thread, where the tooltip is created and shown.
                _myVM.DocumentViewModel.postOnUiThread(() =>
                {
                    UntrackedOperationTooltip.ShowOrResetTimer();
                });
            }
            
            public override void subDocumentHeightChanged()
            {
                _myVM?.DocumentViewModel?.postOnUiThread(() =>
                {
                    _myVM?.subDocumentHeightChanged();
                });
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
                // Mirrors the model's tracking display mode and simple-markup flag onto the
                // document view model.
                _myVM?._dispatcher.Invoke(() =>
                {
                    _myVM.DocumentViewModel.TrackChangesVisualizationMode = mode;
                    _myVM.DocumentViewModel.IsShowingTrackChangesSimpleMarkup = simpleMarkup;
                });
            }
            
        }
        #region TableSelection

        /// <summary>
        /// Adapts this view model to ITableSelectionModel for the TableSelectionManager.
        /// </summary>
        private class WordTextInRectsTableSelectionModel : ITableSelectionModel
        {
            private WordTextInRectsViewModel ViewModel;
            public WordTextInRectsTableSelectionModel(WordTextInRectsViewModel vm)
            {
                ViewModel = vm;
            }

            public List<ITableSelectionAndMoveDelegate> GetTableSelectionInfos(int rectIdx)
            {
                // Returns an empty list while the document view model does not allow commands with
                // the LoadingCommand flag.
                if (!ViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.LoadingCommand))
                {
                    return new List<ITableSelectionAndMoveDelegate>();
                }

                // Wraps each table info from the model in a delegate bound to this view model and
                // the rectangle index.
                return ViewModel.TextRectsModel.getTableSelectionInfosForPage(rectIdx)
                    .Select(info => (ITableSelectionAndMoveDelegate)new WordTableSelectionAndMoveDelegate(ViewModel, rectIdx, info))
                    .ToList();
            }
        }
        #endregion
    }
}
