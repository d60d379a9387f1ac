/*
 * View model for text that flows through linked text boxes, built on the text-in-rects base. It
 * keeps one Items collection for binding: a fixed set of overlay view models comes first, then one
 * slot per text rectangle, so rect index i lives at i plus the fixed count. load and
 * UpdateActiveTextBox read the active text box rectangle from the presentation model in pixels and
 * convert it with PixelsTwipsAndIPs. Callbacks from the presentation model arrive through a nested
 * delegate that forwards each one to a TextInRectPresentationDelegate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using WordApp.BaseWordView;
using WordApp.PageView;
using WordApp.Utils;
using DocumentFormat.OpenXml.EMMA;
using MiraLor;
using MiraLor.Input;
using quarefen.wordbe;

namespace WordApp.SubDocumentViews
{
    public class WordLinkedTextBoxesViewModel : WordTextInRectsViewModel
    {
        /// <summary>
        /// Starts as white in the constructor and is replaced only through OverwriteBackground.
        /// </summary>
        Brush _bgBrush;

        public Brush OverwriteBackground
        {
            get { return _overwriteBackground; }

            set
            {
                if (_overwriteBackground != value)
                {
                    _overwriteBackground = value;
                    NotifyPropertyChanged(nameof(OverwriteBackground));
                    UpdateBackgroundColor();
                }
            }
        }

        public Brush Background
        {
            get { return _bgBrush; }
            protected set
            {
                // value must not be null, since Equals is called on it.
                if (!value.Equals(_bgBrush))
                {
                    _bgBrush = value;
                    NotifyPropertyChanged(nameof(Background));
                }
            }
        }

        private readonly PixelsTwipsAndIPs _pixelsAndIPs;

        readonly LinkedTextBoxesPresentationDelegate _linkedTextBoxesDelegate;
        WBEMultiRectSubDocPresentation _linkedTextBoxesModelModel;
        Brush _overwriteBackground;
        private Rect _activeTextBoxRect;
        /// <summary>
        /// Setting it also hands the same object to the base class as TextRectsModel, so both
        /// references always point to the same model.
        /// </summary>
        private WBEMultiRectSubDocPresentation LinkedTextBoxesModel
        {
            get
            {
                return _linkedTextBoxesModelModel;
            }
            set
            {
                if (_linkedTextBoxesModelModel != value)
                {
                    _linkedTextBoxesModelModel = value;
                    TextRectsModel = value;
                }
            }
        }
        public WBEMultiRectSubDocPresentationDelegate LinkedTextBoxesDelegate { get { return _linkedTextBoxesDelegate; } }

        public Rect ActiveTextBoxRect => _activeTextBoxRect;


        /// <summary>
        /// Number of overlay entries placed ahead of the rect slots in _childs; set once in the
        /// constructor after they are added.
        /// </summary>
        readonly int FixedChildsCount;
        readonly ObservableCollection<Object> _childs = new ObservableCollection<Object>();

        public WordLinkedTextBoxesViewModel(WordDocumentViewModel documentVM,
            ViewCommands commandsPolicy, PixelsTwipsAndIPs pixelsAndIPs)
            : base(documentVM, commandsPolicy)
        {
            _pixelsAndIPs = pixelsAndIPs;
            _linkedTextBoxesDelegate = new LinkedTextBoxesPresentationDelegate(this);
            // This order fixes the overlay positions; rect slots are appended after them.
            _childs.Add(CursorViewModel);
            _childs.Add(TouchSelectionViewModel);            
            _childs.Add(SelectedTableBorder);
            _childs.Add(AutoCorrectViewModel); 
            _childs.Add(TableSelectionVM);
            _childs.Add(TableOfContentsHolder);
            FixedChildsCount = _childs.Count;

            _bgBrush = new SolidColorBrush(Colors.White);
        }
        public override bool CanStartFreeHandDrawOnPosition(Point position)
        {
            return false;
        }

        public override void EndFreeHandDrawing(FreeHandDrawViewModel model)
        {
        }

        public override void GotoBookmark(Bookmark bookmark)
        {
            // The cursor is moved to span the bookmark's full range, from its start position to
            // its end position.
            TDTextRange rgn = Model.getEditorView().getBookmarkRange(bookmark.name);
            GoTo(rgn.getStartPosition(), rgn.getEndPosition(), false);
        }

        /// <summary>
        /// Setting the model first also updates TextRectsModel; passing null leaves
        /// _activeTextBoxRect unchanged.
        /// </summary>
        public  void load(WBEMultiRectSubDocPresentation textModel)
        {
            LinkedTextBoxesModel = textModel;
            if (LinkedTextBoxesModel != null)
            {
                _activeTextBoxRect = _pixelsAndIPs.pixelsToIP(LinkedTextBoxesModel.updateAndGetActiveTextBoxRect());
            }
        }

        public override void closeDocument()
        {
            base.closeDocument();
            // The delegate is told only after the base class has closed the document.
            _linkedTextBoxesDelegate?.willCloseDocument();
        }

        /// <summary>
        /// Hit-tests the point, converted to pixels, against the loaded model. The
        /// non-short-circuit | makes the base handler run even when a cursor was hit, and the
        /// result is true if either side reports handling it.
        /// </summary>
        public override bool OnMouseBUp(Point mousePtIp, MouseButton changedButton, object sender)
        {
            var  unscrolledPoint = mousePtIp;
            var pt = _pixelsAndIPs.ipToPixels(unscrolledPoint);
            return !(_linkedTextBoxesModelModel.getCursorFromViewPoint(pt.AsWBEPoint(), new CursorHitParams(tableBorderHitToleranceTwips)) == null) | base.OnMouseBUp(mousePtIp, changedButton, sender);
        }

        /// <summary>
        /// Re-reads the active box. A non-empty rect refreshes the main text cursor. Any change
        /// from the previous rect, including to or from empty, tells the selected graphic that text
        /// box editing started.
        /// </summary>
        public void UpdateActiveTextBox()
        {
            var lastRect = _activeTextBoxRect;
            if (LinkedTextBoxesModel != null)
            {
                _activeTextBoxRect = _pixelsAndIPs.pixelsToIP(LinkedTextBoxesModel.updateAndGetActiveTextBoxRect());
                if (!_activeTextBoxRect.IsEmpty)
                {
                    DocumentViewModel.MainTextViewModel.UpdateCursorFromModel();
                }

                if (!_activeTextBoxRect.Equals(lastRect))
                {
                    DocumentViewModel.MainTextViewModel.SelectedGraphic.StartedTextBoxEdit();
                }
            }
        }

        /// <summary>
        /// A null OverwriteBackground leaves the current Background in place rather than reverting
        /// it to white.
        /// </summary>
        private void UpdateBackgroundColor()
        {
            if (OverwriteBackground != null)
            {
                Background = OverwriteBackground;
            }
        }

        /// <summary>
        /// index is a rect index; with six overlays, rect 2 is read from _childs[8]. Indexes past
        /// the end, and null slots, return false.
        /// </summary>
        internal override bool TryGetChild(int index, out TextInRectViewModel child)
        {
            child = null;
            if (index < (_childs.Count - FixedChildsCount))
                child = _childs[index + FixedChildsCount] as TextInRectViewModel;

            return child != null;
        }

        /// <summary>
        /// Pads with null slots until the rect index exists. With six overlays and eight items,
        /// SetChild(4, c) adds three nulls, giving eleven items, then writes _childs[10].
        /// </summary>
        internal override void SetChild(int index, TextInRectViewModel child)
        {
            while (index >= (_childs.Count - FixedChildsCount))
                _childs.Add(null);
            _childs[index + FixedChildsCount] = child;
        }

        /// <summary>
        /// Returns every slot outside the inclusive cached range, including slots already null;
        /// with slots 0 to 5 and a range of 2 to 3, it returns 0, 1, 4 and 5.
        /// </summary>
        internal override IEnumerable<int> CalculateRectsForRemove(int firstCachedRect, int lastCachedRect)
        {
            var rectsForRemove = new List<int>();
            for (int i = FixedChildsCount; i < _childs.Count; i++)
            {
                int rectIdx = i - FixedChildsCount;
                if (rectIdx < firstCachedRect || rectIdx > lastCachedRect)
                    rectsForRemove.Add(rectIdx);
            }
            return rectsForRemove;
        }

        /// <summary>
        /// Slots are nulled rather than removed, so the positions of later rects keep the same
        /// offset.
        /// </summary>
        internal override void RemoveRect(int index)
        {
            _childs[index + FixedChildsCount] = null;   // Put a null. Just in case, as this can be used in a Canvas
        }

        /// <summary>
        /// Rect positions are recomputed before the base class redraws the tiles.
        /// </summary>
        protected override void RefreshRectTiles(uint fromRect, uint toRect, bool thumbs)
        {
            updateVisibleRects();
            base.RefreshRectTiles(fromRect, toRect, thumbs);
        }

        /// <summary>
        /// Order matters here: the model recomputes the text box rects, cached rect positions are
        /// refreshed from them, and then the base class decides visibility. A model must already be
        /// loaded.
        /// </summary>
        protected override bool updateVisibleRects()
        {
            LinkedTextBoxesModel.updateTextBoxesRects();
            refreshCachedRectsPositions();
            return base.updateVisibleRects();
        }

        /// <summary>
        /// The collection views bind to; it may contain null rect slots.
        /// </summary>
        public ObservableCollection<Object> Items { get { return _childs; } }

        /// <summary>
        /// Adapts presentation callbacks to a TextInRectPresentationDelegate created for the same
        /// view model; each method forwards its call unchanged.
        /// </summary>
        private class LinkedTextBoxesPresentationDelegate : WBEMultiRectSubDocPresentationDelegate 
        {
            private readonly TextInRectPresentationDelegate _internalDelegate;

            public LinkedTextBoxesPresentationDelegate(WordLinkedTextBoxesViewModel myVM)
            {
                _internalDelegate = new TextInRectPresentationDelegate(myVM);
            }

            /// <summary>
            /// Not an override; it is called from closeDocument.
            /// </summary>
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

            public override void redrawRects(uint fromRect, uint toRect, bool isThumb)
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
    }
}
