/*
 * Holds the view state of the graphic selected on a page and connects it to the word engine's
 * shapes editor. Setting RectInWholeView drives most of the rest: it re-announces the derived
 * geometry and text bounds and rebuilds the resize handles. GraphicId records whether a graphic is
 * selected. Selection changes from the shape editor view model are passed to the engine for this
 * page through ShapeSelectionChanged. Text editing inside the graphic is active when there is
 * either a web text view model or a linked text boxes holder with boxes. While it is active, the
 * text bounds are used as stored and are not clamped or rotated.
 */
using DocumentLibrary;
using QuareFen.Wpf.Controls;
using MiraLor;
using quarefen.wordbe;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WordApp.DocProperties;
using WordApp.PageView;
using WordApp.SubDocumentViews;
using WordApp.ViewModels;
using WordApp.WebView;
using static WordApp.PageView.WordPagesViewModel;
using static TextEditing.ShapeEditorViewModel;
using TextEditing;
using System.Windows.Media;

namespace WordApp
{
    public class GraphicViewModel : ViewModelBase,
        ISubDocumentContainer,
        ICommonShapeEditor,
        ICommonTextEditor
    {
        public bool RotateTextWithShape { get; set; } = true;

        /// <summary>
        /// The shape editor view model is created only when the presenter is a pages view. For
        /// other presenters it stays null, and ShapeEditorViewModel then returns null.
        /// </summary>
        public GraphicViewModel(WordBasePresenterViewModel model,
            Action<GraphicViewModel> inlineDragcommitAction,
            MiraLor.Controls.IShapeEditorPosition inlineShapePositions,
            PixelsTwipsAndIPs pixelsAndIPs)
        {
            Model = model;
            _inlineDragcommitAction = inlineDragcommitAction;
            InlineShapePositionProvider = inlineShapePositions;
            if (model is WordApp.PageView.WordPagesViewModel)
            {
                _shapeEditorViewModel = new WordShapeEditorViewModel(this, pixelsAndIPs, CanEditDocumentFunc);
                _shapeEditorViewModel.ShapeSelectionChanged += ShapeSelectionChanged;
            }
        }

        /// <summary>
        /// Passed to the shape editor view model as its edit gate. It is false whenever the model
        /// or its document view model is null.
        /// </summary>
        private bool CanEditDocumentFunc()
        {
            return Model?.DocumentViewModel?.EditFunctionsEnabled == true;
        }

        public readonly WordBasePresenterViewModel Model;

        public ShapeEditorViewModel ShapeEditorViewModel => _shapeEditorViewModel;
        public InkViewModel ShapeInkEditor => Model.ShapeInkEditor;
        public float ZoomScale => Model.ZoomScale;
        /// <summary>
        /// The viewport widened by the system scroll bar sizes. For example, an 800×600 viewport
        /// with 17-pixel bars gives 817×617.
        /// </summary>
        public Rect ViewPort => new Rect(Model.Viewport.X, Model.Viewport.Y, Model.Viewport.Width + SystemParameters.VerticalScrollBarWidth, Model.Viewport.Height + SystemParameters.HorizontalScrollBarHeight);

        /// <summary>
        /// -1 until a page is assigned.
        /// </summary>
        private int _pageIdx = -1;
        public int PageIdx
        {
            get => _pageIdx;
            // Idx mirrors PageIdx and PageOffset is read from the current page, so both are
            // re-announced with it.
            set => SetProperty(ref _pageIdx, value, () =>
            {
                NotifyPropertyChanged("PageOffset");
                NotifyPropertyChanged("Idx");
            }, "PageIdx");
        }

        public Point PageOffset => (Model as WordPagesViewModel).CurrentPageRect.TopLeft;
        /// <summary>
        /// False for presenters that are not page views.
        /// </summary>
        public bool IsHeaderFooter => (Model as WordPagesViewModel)?.IsEditingHeaderFooterMode ?? false;
        public Point GraphicOffset => new Point(Left, Top);
        public Size GraphicSize => new Size(Width, Height);
        public Point MouseReleasePoint { get; set; }

        private Rect _rectInWholeView = new Rect();
        public Rect RectInWholeView
        {
            get => _rectInWholeView;
            // Every geometric and text-bounds property derives from this rectangle, so each is
            // re-announced here, even when the value is unchanged. UpdateHandlers then places the
            // handles for the new size.
            set
            {
                _rectInWholeView = value;
                NotifyPropertyChanged("RectInWholeView");
                NotifyPropertyChanged("GraphicOffset");
                NotifyPropertyChanged("GraphicSize");
                NotifyPropertyChanged("Left");
                NotifyPropertyChanged("Top");
                NotifyPropertyChanged("Width");
                NotifyPropertyChanged("Height");
                NotifyPropertyChanged("TextBoundsInWholeView");
                NotifyPropertyChanged("TextBoundsInWholeViewWhileEditing");
                NotifyPropertyChanged("IsEditingText");
                NotifyPropertyChanged("IsEditingTextNoTable");
                NotifyModelDependentProperties();
                UpdateHandlers();
            }
        }

        private IEnumerable<MiraLor.ViewModels.IPointViewModel> _handlers;
        /// <summary>
        /// The resize handles of the selected graphic, one for each handle of its shape editor,
        /// placed over the graphic's size.
        /// </summary>
        public IEnumerable<MiraLor.ViewModels.IPointViewModel> Handlers
        {
            get => _handlers;
            private set => SetProperty(ref _handlers, value, "Handlers");
        }

        /// <summary>
        /// A selected graphic gets its shape editor from the engine and a handle for each of the
        /// editor's eight handles (corners and sides, clockwise from the top-left).
        /// </summary>
        private void UpdateHandlers()
        {
            // Without a selected graphic, the existing handlers are left untouched.
            if (HasSelectedGraphic)
            {
                // The engine shape editor is created once and reused on later rectangle changes.
                // ResetGraphicEditor clears it, so the next update creates a new one.
                ShapeEditor = ShapeEditor ?? Model.Model.createShapeEditor(IsHeaderFooter);
                Handlers = Enumerable.Range(0, 8).Select(i =>
                {
                    // The engine gives the handle position as fractions of the graphic size, which
                    // are scaled to view units. For example, (1, 0.5) on a 200×100 graphic lands
                    // at (200, 50). ToList fixes the handlers so the engine is not queried again
                    // on each enumeration.
                    PointF position = ShapeEditor.getSelectedGraphicHandlerPosition((uint)i);
                    return new ShapeHandlerViewModel((uint)i, GraphicSize, _shapeEditor) { Point = new Point(position.x * Width, position.y * Height) };
                }).ToList();
            }
        }

        public double Left => _rectInWholeView.Left;
        public double Top => _rectInWholeView.Top;
        public double Width => _rectInWholeView.Width;
        public double Height => _rectInWholeView.Height;

        private bool _isShapeEditorVisible = false;
        public bool IsShapeEditorVisible
        {
            // Reads true whenever a graphic is selected, whatever the stored flag says. Setting it
            // to false only hides the editor when nothing is selected.
            get => _isShapeEditorVisible || HasSelectedGraphic;
            set => SetProperty(ref _isShapeEditorVisible, value, () => { NotifyModelDependentProperties(); }, "IsShapeEditorVisible");
        }

        /// <summary>
        /// Any negative id, -1 by default, means no graphic is selected.
        /// </summary>
        private int _graphicId = -1;
        public bool HasSelectedGraphic => (_graphicId >= 0);
        public int GraphicId
        {
            get => _graphicId;
            set
            {
                var previous = _graphicId;
                _graphicId = value;
                // Notifications fire only when the id crosses between negative and non-negative.
                // For example, 3 to 5 raises nothing, while 3 to -1 raises both.
                if ((previous < 0) != (value < 0))
                {
                    NotifyPropertyChanged("HasSelectedGraphic");
                    NotifyPropertyChanged("IsShapeEditorVisible");
                }
            }
        }

        public List<DocumentLibrary.ShapeIdType> ShapeIds { get; set;  }

        public int DocumentVersion { get; set; }

        private bool _isSingleShapeSelected = false;
        public bool IsSingleShapeSelected
        {
            // Also false whenever no graphic is selected, even if the stored flag is true.
            get => GraphicId >= 0 && _isSingleShapeSelected;
            set => SetProperty(ref _isSingleShapeSelected, value, "IsSingleShapeSelected");
        }
        private bool _isInInlineDrag = false;
        public bool IsInInlineDrag
        {
            get => _isInInlineDrag;
            private set
            {
                // The negated drag state is passed to the engine, so its hiding of the graphic
                // during changes is off while an inline drag runs and on again afterwards.
                SetProperty(ref _isInInlineDrag, value, () => { this.WordShapesEditor.hideGraphicWhenChanging(!value); }, "IsInInlineDrag");
            }
        }

        public bool IsShapeDragResize { get; set; } = false;
        private bool _isSelectedShapeLine = false;
        public bool IsSelectedShapeLine { get => _isSelectedShapeLine; set => SetProperty(ref _isSelectedShapeLine, value, "IsSelectedShapeLine"); }
        private bool _isInline = false;
        public bool IsInline { get => _isInline; set => SetProperty(ref _isInline, value, "IsInline"); }
        private bool _isImage = false;
        public bool IsImage { get => _isImage; set => SetProperty(ref _isImage, value, "IsImage"); }

        public Rect InlineDragRect
        {
            get => _inlineDragRect;
            set => SetProperty(ref _inlineDragRect, value, "InlineDragRect");
        }
        readonly Action<GraphicViewModel> _inlineDragcommitAction;
        int _inlineTextPosition;
        public int InlineTextPosition
        {
            get { return _inlineTextPosition; }
            set { SetProperty(ref _inlineTextPosition, value, "InlineTextPosition"); }
        }
        public MiraLor.Controls.IShapeEditorPosition InlineShapePositionProvider { get; }

        public GraphicPropertiesEditor ActiveEditor { get; set; }

        /// <summary>
        /// Handlers receive this holder rather than the editor itself.
        /// </summary>
        private ShapeEditorHolder _shapeEditor = new ShapeEditorHolder();
        private WordShapeEditor ShapeEditor
        {
            get => _shapeEditor.ShapeEditor;
            set
            {
                // Replacing the editor disposes the old one. Assigning the same instance again
                // does nothing, so an editor in use is not disposed.
                if (_shapeEditor.ShapeEditor != value)
                {
                    _shapeEditor.ShapeEditor?.Dispose();
                    _shapeEditor.ShapeEditor = value;
                }
            }
        }

        private readonly WordShapeEditorViewModel _shapeEditorViewModel;
        private WordWebViewModel _webTextViewModel;
        private WordLinkedTextBoxesHolderModel _linkedTextBoxesHolder;
        private quarefen.wordbe.SubDocumentInfo _textInfo;
        private bool _canEditText = false;
        public bool CanEditText
        {
            get => _canEditText;
            set => SetProperty(ref _canEditText, value, "CanEditText");
        }
        private bool _hasText = false;
        public bool HasText
        {
            get => _hasText;
            set => SetProperty(ref _hasText, value, "HasText");
        }
        public bool IsEditingText
        {
            get => _webTextViewModel != null || (_linkedTextBoxesHolder?.HasLinkedTextBoxes == true);
        }

        public bool IsEditingTextNoTable
        {
            get => _webTextViewModel?.HasTableSelected == false
                || _linkedTextBoxesHolder?.LinkedTextBoxes?.HasTableSelected == false;
        }

        public WordWebViewModel WebTextViewModel
        {
            get => _webTextViewModel;
            set
            {
                // The text bounds, their transform and the editing flags depend on this value, so
                // they are re-announced with it.
                if (_webTextViewModel != value)
                {
                    _webTextViewModel = value;
                    NotifyPropertyChanged("WebTextViewModel");
                    NotifyPropertyChanged("TextBoundsInGraphic");
                    NotifyPropertyChanged("TextBoundsTransform");
                    NotifyPropertyChanged("IsEditingText");
                    NotifyPropertyChanged("IsEditingTextNoTable");
                    NotifyPropertyChanged("TextBoundsInWholeView");
                    NotifyPropertyChanged("TextBoundsInWholeViewWhileEditing");
                }
            }
        }
        
        public WordLinkedTextBoxesHolderModel LinkedTextBoxesHolder
        {
            get => _linkedTextBoxesHolder;
            set
            {
                // Same notifications as for WebTextViewModel, since either source can make text
                // editing active.
                if (_linkedTextBoxesHolder != value)
                {
                    _linkedTextBoxesHolder = value;
                    NotifyPropertyChanged("LinkedTextBoxesHolder");
                    NotifyPropertyChanged("TextBoundsInGraphic");
                    NotifyPropertyChanged("TextBoundsTransform");
                    NotifyPropertyChanged("IsEditingText");
                    NotifyPropertyChanged("IsEditingTextNoTable");
                    NotifyPropertyChanged("TextBoundsInWholeView");
                    NotifyPropertyChanged("TextBoundsInWholeViewWhileEditing");
                }
            }
        }

        private Rect _textBoundsInGraphic;
        public Rect TextBoundsInGraphic
        {
            // The getter returns a clamped version of the stored value, which may differ from what
            // was set.
            get => CalcTextBoundsInGraphic();
            set
            {
                SetProperty(ref _textBoundsInGraphic, value, "TextBoundsInGraphic");
                // The rotation pivot is the centre of the text bounds, so the transform changes
                // with them.
                NotifyPropertyChanged("TextBoundsTransform");
            }
        }
        public Rect TextBoundsInWholeView => CalculateTextBoundsInWholeView();
        /// <summary>
        /// Null outside text editing, which makes GetContainerPageOffsetIP start from zero.
        /// </summary>
        public Rect? TextBoundsInWholeViewWhileEditing => IsEditingText ? TextBoundsInWholeView : (Rect?)null;

        public Rect CalculateTextBoundsInWholeView()
        {
            var gRect = RectInWholeView;
            var tRect = TextBoundsInGraphic;
            // Text bounds are relative to the graphic, so they are shifted by its top-left. For
            // example, a graphic at (100, 50) and text at (10, 10) gives (110, 60).
            return new Rect(gRect.Left + tRect.Left, gRect.Top + tRect.Top, tRect.Width, tRect.Height);
        }

        private Rect CalcTextBoundsInGraphic()
        {
            // While editing, or when text does not rotate with the shape, the stored bounds are
            // returned unchanged.
            if (this.IsEditingText || !this.RotateTextWithShape)
            {
                return _textBoundsInGraphic;
            }

            // Otherwise the bounds are kept at least 10 units inside each edge of the graphic. For
            // example, a 100×60 graphic with text at (0, 0, 100, 60) gives (10, 10, 80, 40).
            const int MIN_TEXT_MARGIN = 10;
            var left = Math.Max(MIN_TEXT_MARGIN, _textBoundsInGraphic.Left);
            var top = Math.Max(MIN_TEXT_MARGIN, _textBoundsInGraphic.Top);
            var right = Math.Min(this.Width - MIN_TEXT_MARGIN, _textBoundsInGraphic.Right);
            var bottom = Math.Min(this.Height - MIN_TEXT_MARGIN, _textBoundsInGraphic.Bottom);
            var width = right - left;
            // A graphic narrower than 20 puts right below left. The width is then pinned to 0,
            // because Rect rejects negative sizes.
            if (width < 0)
            {
                width = 0;
            }

            var height = bottom - top;
            if (height < 0)
            {
                height = 0;
            }

            return new Rect(left, top, width, height);
        }

        public Transform TextBoundsTransform
        {
            get
            {
                if (this.IsEditingText || !this.RotateTextWithShape)
                {
                    return Transform.Identity;
                }

                // Rotates by the selected shapes' angle around the centre of the text box in its
                // own coordinates.
                return new RotateTransform(
                    this.ShapesSheetEditor.getSelectedShapesRotationDegrees(),
                    this.TextBoundsInGraphic.Width / 2.0,
                    this.TextBoundsInGraphic.Height / 2.0);
            }
        }

        public quarefen.wordbe.SubDocumentInfo TextInfo
        {
            get => _textInfo;
            set
            {
                if (_textInfo != value)
                {
                    _textInfo = value;
                    // An info with a negative sub-document index is stored as null, so TextInfo is
                    // either null or has a non-negative index.
                    if (_textInfo != null && _textInfo.getSubDocumentIndex() < 0)
                    {
                        _textInfo = null;
                    }

                    this.NotifyPropertyChanged("TextInfo");
                }
            }
        }

        public quarefen.wordbe.Cursor StartEditCursor { get; set; }

        public int Idx => PageIdx;

        public ShapesSheetEditor ShapesSheetEditor
        {
            get
            {
                var shapeEditor = Model?.Model?.getShapesEditor(IsHeaderFooter);

                if (shapeEditor != null)
                {
                    // Wraps the same native editor object under another wrapper type through its
                    // raw pointer. A new wrapper is created on each read.
                    return new ShapesSheetEditor(quarefen.wordbe.WordShapesEditor.getCPtr(shapeEditor).Handle, false);
                }
                else
                {
                    return null;
                }
            }
        }

        public quarefen.wordbe.WordShapesEditor WordShapesEditor => Model.Model.getShapesEditor(IsHeaderFooter);

        public MiraLor.Controls.ThemeColorsViewModel ThemeColorsViewModel { get => throw new NotSupportedException(); }

        public bool IsViewMode => Model.DocumentViewModel.InViewMode;

        private ICommand _beginInlineDragCommand = null;
        private ICommand _endInlineDragCommand = null;
        private Rect _inlineDragRect;

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        private void BeginInlineDrag(object shapeEditor)
        {
            IsInInlineDrag = true;
        }

        private void EndInlineDrag(object shapeEditor)
        {
            // The drag flag is cleared first, so the engine's hiding is back on before the owner's
            // commit callback runs.
            IsInInlineDrag = false;
            _inlineDragcommitAction(this);
        }

        /// <summary>
        /// Both commands are created on first access and cached.
        /// </summary>
        public ICommand BeginInlineDragCommand => _beginInlineDragCommand ?? (_beginInlineDragCommand = new DelegateCommand(BeginInlineDrag));

        public ICommand EndInlineDragCommand => _endInlineDragCommand ?? (_endInlineDragCommand = new DelegateCommand(EndInlineDrag));

        public void NotifyModelDependentProperties()
        {
            NotifyPropertyChanged("ZoomScale");
            NotifyPropertyChanged("PageOffset");
            NotifyPropertyChanged("ViewPort");
        }

        /// <summary>
        /// Outside text editing the start point is (0, 0). The result is then the negated page
        /// top-left, or (0, 0) when no page model is given.
        /// </summary>
        public Point GetContainerPageOffsetIP(WordPagesViewModel pageModel)
        {
            double left = 0;
            double top = 0;
            if (TextBoundsInWholeViewWhileEditing.HasValue)
            {
                left = TextBoundsInWholeViewWhileEditing.Value.Left;
                top = TextBoundsInWholeViewWhileEditing.Value.Top;
            }

            if (pageModel != null)
            {
                left -= pageModel.CurrentPageRect.Left;
                top -= pageModel.CurrentPageRect.Top;
            }

            return new Point(left, top);
        }

        /// <summary>
        /// Clearing ShapeEditor disposes the engine editor through its setter. The next
        /// UpdateHandlers with a selected graphic creates a fresh one.
        /// </summary>
        public void ResetGraphicEditor()
        {
            ActiveEditor = null;
            ShapeEditor = null;
            Handlers = null;
        }

        public void StartedTextBoxEdit()
        {
            // The engine's hiding of the graphic during changes is turned off for the text box
            // edit, and EndedTextBoxEdit turns it back on.
            this.WordShapesEditor?.hideGraphicWhenChanging(false);
            ShapeEditorViewModel?.OnShapeChanged();
        }

        public void EndedTextBoxEdit()
        {
            // The shape is refreshed before hiding is turned back on.
            ForceUpdate();
            this.WordShapesEditor?.hideGraphicWhenChanging(true);
            ShapeEditorViewModel?.OnShapeChanged();
        }

        public void ForceUpdate()
        {
            if (!IsEditingText)
            {
                // The engine shape is refreshed only outside text editing and when not cropping. A
                // null shape editor view model also skips it, because null == false is false.
                if (ShapeEditorViewModel?.IsCrop == false)
                {
                    WordShapesEditor.forceUpdateSelectedShape();
                }
            }
            ForceUpdateUI();
        }

        public void ForceUpdateUI()
        {
            // UI notifications are raised only for a selected shape that is neither being cropped
            // nor text-edited.
            if (ShapeEditorViewModel?.HasSelectedShape == true)
            {
                if (ShapeEditorViewModel?.IsCrop == false && !IsEditingText)
                {
                    ShapeEditorViewModel?.OnShapeGeometryChanged();
                    ShapeEditorViewModel?.OnShapeChanged();
                    NotifyPropertyChanged("TextBoundsTransform");
                }
            }
        }

        public void StopEditGraphic()
        {
            if (HasSelectedGraphic)
            {
                // An active crop is toggled off before the selection is cancelled.
                if (ShapeEditorViewModel?.IsCrop == true)
                {
                    ShapeEditorViewModel?.ToggleCrop();
                }
            }
            // Pending shape changes are discarded, and then the engine's editor view stops graphic
            // editing.
            _shapeEditorViewModel?.CancelChangesAndClearShapeSelection();
            Model?.Model?.getEditorView()?.stopEditGraphic();
        }

        public ColorItem ToColorItem(DrawMLColor c)
        {
            throw new NotSupportedException();
        }

        public DrawMLColor ToDrawMLColor(ColorItem colorItem)
        {
            throw new NotSupportedException();
        }

        protected void ShapeSelectionChanged(object sender, ShapeEditorViewModel.ShapeSelectionChangedEventArgs args)
        {
            // A change that only removes shapes from the selection ends graphic editing and any
            // crop.
            if (args.Selected.Count() == 0 && args.Unselected.Count() > 0)
            {
                Model.FinishEditGraphic(false, false);
                _shapeEditorViewModel.EndCropIfNeeded();
            }
            // Each selected shape is selected in the engine on this view model's page, and the
            // presenter's selected graphic is refreshed after each one.
            foreach (var shapeId in args.Selected)
            {
                this.WordShapesEditor.selectGraphicForShapeIdAndPageIdx(new quarefen.wordbe.ShapeIdType(shapeId.getValue()), (uint)PageIdx);
                Model.UpdateSelectedGraphic(false);
            }
        }
    }
}
