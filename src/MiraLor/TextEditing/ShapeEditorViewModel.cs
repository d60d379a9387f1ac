using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DocumentLibrary;
using MiraLor;
using quarefen.wordbe;
using Shape = DocumentLibrary.Shape;
using ShapeIdType = DocumentLibrary.ShapeIdType;

namespace TextEditing
{
    /// <summary>
    /// The state of the shape editor over one graphic: which shapes are selected, whether a change
    /// (move, resize) is being made and whether the picture is being cropped. Points are in model units
    /// of the graphic's page. The editor control listens to the events to draw the selection.
    /// </summary>
    public class ShapeEditorViewModel : ViewModelBase
    {
        private readonly Func<bool> _canEditDocument;
        private readonly Func<Shape, bool> _getAdditionalShapeValues;
        private List<ShapeIdType> _selectedShapes = new List<ShapeIdType>();
        private bool _isPerformingChanges;
        private bool _isCrop;
        private Vector _pendingOffset;
        private Rect? _graphicBoundsInModel;

        public ShapeEditorViewModel(ICommonShapeEditor editor, Func<bool> canEditDocument = null, Func<Shape, bool> getAdditionalShapeValues = null)
        {
            Editor = editor ?? throw new ArgumentNullException(nameof(editor));
            _canEditDocument = canEditDocument;
            _getAdditionalShapeValues = getAdditionalShapeValues;
        }

        /// <summary>
        /// Raised when the selection changed, with the shapes that joined and left it.
        /// </summary>
        public event EventHandler<ShapeSelectionChangedEventArgs> ShapeSelectionChanged;

        /// <summary>
        /// Raised when a change of the selected shapes starts.
        /// </summary>
        public event EventHandler BeginChanges;

        /// <summary>
        /// Raised when a change of the selected shapes was committed or cancelled.
        /// </summary>
        public event EventHandler EndChanges;

        public event EventHandler CropStarted;

        public event EventHandler CropEnded;

        /// <summary>
        /// Raised when the selected shapes changed (content or geometry), so views redraw.
        /// </summary>
        public event EventHandler ShapeChanged;

        public ICommonShapeEditor Editor { get; }

        /// <summary>
        /// The document's drawing sheet; null while no graphic is selected.
        /// </summary>
        public ShapesSheetEditor ShapesSheetEditor => Editor.ShapesSheetEditor;

        /// <summary>
        /// Index of the page the graphic lies on.
        /// </summary>
        public int Idx => Editor.Idx;

        /// <summary>
        /// The shapes selected through this editor.
        /// </summary>
        public IReadOnlyList<ShapeIdType> SelectedShapes => _selectedShapes;

        /// <summary>
        /// True while the graphic's sheet is open, that is while the document has a graphic selected.
        /// </summary>
        public bool HasSelectedShape => ShapesSheetEditor != null;

        /// <summary>
        /// True between the start and the end of a move or resize.
        /// </summary>
        public bool IsPerformingChanges => _isPerformingChanges;

        /// <summary>
        /// True while the selected picture is being cropped.
        /// </summary>
        public bool IsCrop => _isCrop;

        /// <summary>
        /// Whether any crop command applies: a single shape is selected and the document can be edited.
        /// </summary>
        public virtual bool AnyCropAvailable => HasSelectedShape && CanEditDocumentF() && !Editor.IsViewMode;

        /// <summary>
        /// Whether the crop mode can be toggled now.
        /// </summary>
        public virtual bool CanCrop => AnyCropAvailable && !_isPerformingChanges;

        /// <summary>
        /// Whether the document accepts changes (without a test, it does).
        /// </summary>
        public bool CanEditDocumentF()
        {
            return _canEditDocument?.Invoke() ?? true;
        }

        /// <summary>
        /// Runs an action that changes the selection and reports the difference between the selection
        /// before it (the given one, or the current one when none is given) and the document's
        /// selection after it.
        /// </summary>
        public void ModifyShapeSelection(Action action, IEnumerable<ShapeIdType> selectedBefore = null)
        {
            List<ShapeIdType> before = (selectedBefore ?? _selectedShapes).ToList();
            action?.Invoke();
            SetSelection(DocumentSelection(), before);
        }

        /// <summary>
        /// Deselects every shape.
        /// </summary>
        public void ClearSelection()
        {
            SetSelection(new List<ShapeIdType>(), _selectedShapes.ToList());
        }

        /// <summary>
        /// Selects the shape under the point: a click on an unselected shape selects it (added to the
        /// selection with multi-selection), a click on nothing clears the selection.
        /// </summary>
        public void SheetHit(Point modelPoint, int clickCount, bool multiSelection)
        {
            Shape hit = SheetHitShape(modelPoint);
            List<ShapeIdType> before = _selectedShapes.ToList();
            if (hit == null)
            {
                if (!multiSelection)
                {
                    ClearSelection();
                }

                return;
            }

            var after = multiSelection ? before.ToList() : new List<ShapeIdType>();
            if (!after.Contains(hit.Id))
            {
                after.Add(hit.Id);
            }

            SetSelection(after, before);
        }

        /// <summary>
        /// The shape under the point on this editor's page; null when the point misses the graphic.
        /// </summary>
        public Shape SheetHitShape(Point modelPoint)
        {
            return SheetHitShape(modelPoint, Idx);
        }

        /// <summary>
        /// The shape under the point on the given page; the graphic lies on one page only, so a point
        /// on another page hits nothing.
        /// </summary>
        public Shape SheetHitShape(Point modelPoint, int pageIdx)
        {
            if (pageIdx != Idx || !HasSelectedShape)
            {
                return null;
            }

            Rect bounds = GraphicBoundsInModel;
            if (!bounds.Contains(modelPoint))
            {
                return null;
            }

            ShapeIdType id = _selectedShapes.FirstOrDefault() ?? DocumentSelection().FirstOrDefault() ?? new ShapeIdType(0);
            var shape = new Shape(id, bounds);
            _getAdditionalShapeValues?.Invoke(shape);
            return shape;
        }

        /// <summary>
        /// The shape whose text lies under the point on this editor's page; null when there is none.
        /// </summary>
        public Shape SheetHitText(Point modelPoint)
        {
            return SheetHitText(modelPoint, Idx);
        }

        /// <summary>
        /// The shape whose text lies under the point on the given page.
        /// </summary>
        public Shape SheetHitText(Point modelPoint, int pageIdx)
        {
            if (!(Editor is ICommonTextEditor textEditor) || !textEditor.HasText)
            {
                return null;
            }

            Shape shape = SheetHitShape(modelPoint, pageIdx);
            if (shape == null)
            {
                return null;
            }

            Rect textBounds = textEditor.TextBoundsInGraphic;
            textBounds.Offset(shape.Bounds.X, shape.Bounds.Y);
            return textBounds.Contains(modelPoint) ? shape : null;
        }

        public bool IsOverShape(Point modelPoint)
        {
            return SheetHitShape(modelPoint) != null;
        }

        /// <summary>
        /// While cropping, the crop area is the whole picture.
        /// </summary>
        public bool IsOverCropArea(Point modelPoint)
        {
            return _isCrop && GraphicBoundsInModel.Contains(modelPoint);
        }

        /// <summary>
        /// Starts a change of the selected shapes; nothing starts in a read-only document.
        /// </summary>
        public void BeginChangingShapes()
        {
            if (_isPerformingChanges || !HasSelectedShape || !CanEditDocumentF() || Editor.IsViewMode)
            {
                return;
            }

            _isPerformingChanges = true;
            _pendingOffset = new Vector();
            NotifyPropertyChanged(nameof(IsPerformingChanges));
            BeginChanges?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Moves the selected shapes by the offset from where the change started.
        /// </summary>
        public void ChangeSelectedShapePosition(Point offset)
        {
            if (!_isPerformingChanges)
            {
                BeginChangingShapes();
            }

            if (_isPerformingChanges)
            {
                _pendingOffset = new Vector(offset.X, offset.Y);
                OnShapeGeometryChanged();
            }
        }

        /// <summary>
        /// The offset the change in progress moves the shapes by.
        /// </summary>
        public Vector PendingOffset => _pendingOffset;

        /// <summary>
        /// Ends the change in progress and keeps it: the document moves the selected shapes by its
        /// offset, or while cropping moves the picture under its crop.
        /// </summary>
        public void CommitChanges()
        {
            Vector offset = _isPerformingChanges ? _pendingOffset : new Vector();
            EndChanging();
            if (offset != new Vector())
            {
                ShapesSheetEditor?.moveSelectedShapes(offset.X, offset.Y);
            }
        }

        /// <summary>
        /// Ends the change in progress and drops it.
        /// </summary>
        public void CancelChanges()
        {
            ShapesSheetEditor sheet = ShapesSheetEditor;
            if (_isPerformingChanges && sheet?.isPerformingChanges() == true)
            {
                sheet.cancelChanges();
            }

            _pendingOffset = new Vector();
            EndChanging();
        }

        /// <summary>
        /// Turns the crop mode on or off.
        /// </summary>
        public void ToggleCrop()
        {
            if (_isCrop)
            {
                ShapesSheetEditor sheet = ShapesSheetEditor;
                if (sheet?.isCropModeActive() == true)
                {
                    sheet.cropModeEnd();
                }

                OnCropEnded();
            }
            else if (CanCrop)
            {
                ShapesSheetEditor?.cropModeStart();
                OnCropStarted();
            }
        }

        /// <summary>
        /// The crop mode started.
        /// </summary>
        public virtual void OnCropStarted()
        {
            if (!_isCrop)
            {
                _isCrop = true;
                NotifyPropertyChanged(nameof(IsCrop));
                CropStarted?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The crop mode ended.
        /// </summary>
        public virtual void OnCropEnded()
        {
            if (_isCrop)
            {
                _isCrop = false;
                NotifyPropertyChanged(nameof(IsCrop));
                CropEnded?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The selected shapes changed in the document; views redraw them.
        /// </summary>
        public void OnShapeChanged()
        {
            NotifyPropertyChanged(nameof(HasSelectedShape));
            ShapeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The position or size of the selected shapes changed.
        /// </summary>
        public void OnShapeGeometryChanged()
        {
            NotifyPropertyChanged(nameof(PendingOffset));
        }

        /// <summary>
        /// The graphic's bounds in model units of its page. The editor control sets them from its
        /// transform; until it does, the graphic's place on its page in the view is taken as is.
        /// </summary>
        public Rect GraphicBoundsInModel
        {
            get
            {
                if (_graphicBoundsInModel.HasValue)
                {
                    return _graphicBoundsInModel.Value;
                }

                var offset = new Point(Editor.GraphicOffset.X - Editor.PageOffset.X, Editor.GraphicOffset.Y - Editor.PageOffset.Y);
                return new Rect(offset, Editor.GraphicSize);
            }
            set
            {
                _graphicBoundsInModel = value;
            }
        }

        /// <summary>
        /// The shapes the document has selected in the graphic; none while no graphic is selected.
        /// </summary>
        private List<ShapeIdType> DocumentSelection()
        {
            if (ShapesSheetEditor == null || Editor.ShapeIds == null)
            {
                return new List<ShapeIdType>();
            }

            return Editor.ShapeIds.ToList();
        }

        private void EndChanging()
        {
            if (_isPerformingChanges)
            {
                _isPerformingChanges = false;
                NotifyPropertyChanged(nameof(IsPerformingChanges));
                EndChanges?.Invoke(this, EventArgs.Empty);
            }
        }

        private void SetSelection(List<ShapeIdType> after, List<ShapeIdType> before)
        {
            _selectedShapes = after;
            var selected = after.Where(id => !before.Contains(id)).ToList();
            var unselected = before.Where(id => !after.Contains(id)).ToList();
            if (after.Count == 0)
            {
                CancelChanges();
                OnCropEnded();
            }

            NotifyPropertyChanged(nameof(SelectedShapes));
            ShapeSelectionChanged?.Invoke(this, new ShapeSelectionChangedEventArgs(selected, unselected));
        }

        /// <summary>
        /// The shapes that joined and left the selection.
        /// </summary>
        public class ShapeSelectionChangedEventArgs : EventArgs
        {
            public ShapeSelectionChangedEventArgs(IEnumerable<ShapeIdType> selected, IEnumerable<ShapeIdType> unselected)
            {
                Selected = selected.ToList();
                Unselected = unselected.ToList();
            }

            public IReadOnlyList<ShapeIdType> Selected { get; }

            public IReadOnlyList<ShapeIdType> Unselected { get; }
        }
    }
}
