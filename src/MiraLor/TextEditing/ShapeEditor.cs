using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor.ViewModels;

namespace TextEditing
{
    /// <summary>
    /// The overlay that edits the selected shapes of a graphic and draws free-hand ink: it draws the
    /// selection frame with its handles, the shapes while they are moved, the crop frame and the ink,
    /// and turns pointer and arrow-key input into changes of its <see cref="EditorViewModel"/>. A
    /// subclass supplies the mapping between the control and the model (<see cref="TextEditor.UIToModel"/>)
    /// and calls the pointer handlers.
    /// </summary>
    public class ShapeEditor : TextEditor
    {
        public static readonly DependencyProperty EditorViewModelProperty =
            DependencyProperty.Register("EditorViewModel", typeof(ShapeEditorViewModel), typeof(ShapeEditor),
            new FrameworkPropertyMetadata(null, (d, e) => ((ShapeEditor)d).OnEditorViewModelChanged((ShapeEditorViewModel)e.OldValue)));

        public static readonly DependencyProperty HandlersProperty =
            DependencyProperty.Register("Handlers", typeof(IEnumerable<IPointViewModel>), typeof(ShapeEditor),
            new FrameworkPropertyMetadata(null, (d, e) => ((ShapeEditor)d).Draw()));

        public static readonly DependencyProperty InkViewModelProperty =
            DependencyProperty.Register("InkViewModel", typeof(InkViewModel), typeof(ShapeEditor),
            new FrameworkPropertyMetadata(null, (d, e) => ((ShapeEditor)d).Draw()));

        /// <summary>
        /// Model units a shape moves for one press of an arrow key (a tenth with Ctrl held).
        /// </summary>
        private const double ArrowKeyStep = 1.0;

        private const double HandleSize = 7.0;

        private static readonly Key[] ArrowKeys = { Key.Left, Key.Right, Key.Up, Key.Down };

        private static readonly Pen SelectionPen = CreateFrozenPen(Brushes.DimGray, 1.0, null);
        private static readonly Pen CropPen = CreateFrozenPen(Brushes.Black, 2.0, DashStyles.Dash);
        private static readonly Pen MovingPen = CreateFrozenPen(Brushes.DodgerBlue, 1.0, DashStyles.Dot);

        private readonly DrawingGroup _drawing = new DrawingGroup();
        private Vector _arrowKeyOffset;
        private IPointViewModel _draggedHandler;

        public ShapeEditor()
        {
            Focusable = true;
        }

        /// <summary>
        /// Raised when the user starts dragging one of the <see cref="Handlers"/>.
        /// </summary>
        public event HandlerDragEventHandler HandlerDragStarted;

        /// <summary>
        /// Raised when the user releases the handle being dragged.
        /// </summary>
        public event HandlerDragEventHandler HandlerDragCompleted;

        /// <summary>
        /// The resize and adjust handles of the selected shapes, their points relative to the graphic's
        /// top-left corner (control units).
        /// </summary>
        public IEnumerable<IPointViewModel> Handlers
        {
            get { return (IEnumerable<IPointViewModel>)GetValue(HandlersProperty); }
            set { SetValue(HandlersProperty, value); }
        }

        public ShapeEditorViewModel EditorViewModel
        {
            get { return (ShapeEditorViewModel)GetValue(EditorViewModelProperty); }
            set { SetValue(EditorViewModelProperty, value); }
        }

        public InkViewModel InkViewModel
        {
            get { return (InkViewModel)GetValue(InkViewModelProperty); }
            set { SetValue(InkViewModelProperty, value); }
        }

        /// <summary>
        /// Unzooms control points.
        /// </summary>
        public Transform ZoomTransform
        {
            get
            {
                float zoom = EditorViewModel?.Editor.ZoomScale ?? 1f;
                double scale = zoom > 0 ? 1.0 / zoom : 1.0;
                return new ScaleTransform(scale, scale);
            }
        }

        /// <summary>
        /// Moves points of the view to points of the graphic's page.
        /// </summary>
        public Transform PagePositionTransform
        {
            get
            {
                Point pageOffset = EditorViewModel?.Editor.PageOffset ?? new Point();
                return new TranslateTransform(-pageOffset.X, -pageOffset.Y);
            }
        }

        /// <summary>
        /// Whether a click adds shapes to the selection instead of replacing it.
        /// </summary>
        protected virtual bool MultiSelection => true;

        /// <summary>
        /// Where (control units) the pointer was pressed; null while no button is held.
        /// </summary>
        protected Point? DragStart { get; set; }

        /// <summary>
        /// <see cref="DragStart"/> in model units.
        /// </summary>
        protected Point DragStartModel => DragStart.HasValue ? UIToModel.Transform(DragStart.Value) : new Point();

        /// <summary>
        /// How far (model units) the pointer moved since it was pressed.
        /// </summary>
        protected Point OffsetInModel
        {
            get
            {
                if (!DragStart.HasValue)
                {
                    return new Point();
                }

                Vector offset = ModelPoint - DragStartModel;
                return new Point(offset.X, offset.Y);
            }
        }

        /// <summary>
        /// A brush is chosen: the pointer draws ink.
        /// </summary>
        protected bool PendingInsertInk => InkViewModel?.PendingInsertInk == true;

        /// <summary>
        /// The eraser is chosen: the pointer erases ink.
        /// </summary>
        protected bool PendingEraseInk => InkViewModel?.PendingEraseInk == true;

        /// <summary>
        /// The pointer shape of the eraser.
        /// </summary>
        protected Cursor EraserCursor => Cursors.Cross;

        /// <summary>
        /// True while an arrow key is held down.
        /// </summary>
        protected bool IsArrowKeyDown => ArrowKeys.Any(Keyboard.IsKeyDown);

        /// <summary>
        /// True when the last click hit a group whose inner shape a second click would select.
        /// </summary>
        protected bool ClickOnShapeGroup { get; private set; }

        /// <summary>
        /// True between the view model's crop start and crop end.
        /// </summary>
        protected bool HasCropShapeSelection { get; private set; }

        /// <summary>
        /// Whether dragging may start changing the selected shapes.
        /// </summary>
        public virtual bool CanPerformChangesOnDrag()
        {
            return true;
        }

        /// <summary>
        /// Whether a change of the viewport may start changing the selected shapes.
        /// </summary>
        public virtual bool CanPerformChangesOnViewPortChanged()
        {
            return true;
        }

        /// <summary>
        /// Ends a drag this editor handles itself; false when there was none.
        /// </summary>
        public virtual bool EndDragSelectedShape()
        {
            return false;
        }

        /// <summary>
        /// Moves the selected shapes by the offset from the drag start.
        /// </summary>
        public virtual void DragSelectedShape(Point offsetInModel, Point dragStartInModel)
        {
            if (EditorViewModel?.HasSelectedShape == true)
            {
                EditorViewModel.ChangeSelectedShapePosition(offsetInModel);
                Draw();
            }
        }

        public virtual void BeginChangingShape()
        {
            EditorViewModel?.BeginChangingShapes();
        }

        public void Crop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = EditorViewModel?.CanCrop == true;
            e.Handled = true;
        }

        public void Crop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditorViewModel?.ToggleCrop();
            e.Handled = true;
        }

        public void CropStart_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = EditorViewModel?.CanCrop == true && !EditorViewModel.IsCrop;
            e.Handled = true;
        }

        public void CropStart_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (EditorViewModel?.IsCrop == false)
            {
                EditorViewModel.ToggleCrop();
            }

            e.Handled = true;
        }

        public void CropToFill_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = EditorViewModel?.CanCrop == true;
            e.Handled = true;
        }

        public void CropToFill_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditorViewModel?.ShapesSheetEditor?.cropToFill();
            e.Handled = true;
        }

        public void CropToFit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = EditorViewModel?.CanCrop == true;
            e.Handled = true;
        }

        public void CropToFit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            EditorViewModel?.ShapesSheetEditor?.cropToFit();
            e.Handled = true;
        }

        /// <summary>
        /// Crop to shape and aspect ratio reshape the crop inside the picture, which the engine's
        /// stand-in does not support; they stay disabled.
        /// </summary>
        public void CropToShape_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Unavailable(e);
        }

        public void CropToShape_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        public void CropAspectRatio_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            Unavailable(e);
        }

        public void CropAspectRatio_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
        }

        private static void Unavailable(CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }

        /// <summary>
        /// Selects what lies under the pointer.
        /// </summary>
        protected void AddShapeSelection(int clickCount)
        {
            if (EditorViewModel == null)
            {
                return;
            }

            ClickOnShapeGroup = clickCount == 1 && EditorViewModel.SelectedShapes.Count > 1 && EditorViewModel.IsOverShape(ModelPoint);
            EditorViewModel.SheetHit(ModelPoint, clickCount, MultiSelection && Keyboard.Modifiers.HasFlag(ModifierKeys.Control));
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        protected void RemoveShapeSelection()
        {
            EditorViewModel?.ShapesSheetEditor?.clearShapeSelection();
            EditorViewModel?.ClearSelection();
            ClickOnShapeGroup = false;
        }

        /// <summary>
        /// Keeps the change in progress.
        /// </summary>
        protected void CommitChangingShape()
        {
            EditorViewModel?.CommitChanges();
            Draw();
        }

        /// <summary>
        /// Moves the selected shapes one step for each arrow key held; the move is kept when the keys
        /// are released.
        /// </summary>
        protected void HandleArrowKeysDown()
        {
            if (EditorViewModel?.HasSelectedShape != true || !EditorViewModel.CanEditDocumentF())
            {
                return;
            }

            if (!EditorViewModel.IsPerformingChanges)
            {
                _arrowKeyOffset = new Vector();
                BeginChangingShape();
            }

            double step = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ? ArrowKeyStep / 10 : ArrowKeyStep;
            if (Keyboard.IsKeyDown(Key.Left))
            {
                _arrowKeyOffset.X -= step;
            }

            if (Keyboard.IsKeyDown(Key.Right))
            {
                _arrowKeyOffset.X += step;
            }

            if (Keyboard.IsKeyDown(Key.Up))
            {
                _arrowKeyOffset.Y -= step;
            }

            if (Keyboard.IsKeyDown(Key.Down))
            {
                _arrowKeyOffset.Y += step;
            }

            EditorViewModel.ChangeSelectedShapePosition(new Point(_arrowKeyOffset.X, _arrowKeyOffset.Y));
            Draw();
        }

        /// <summary>
        /// Keeps the arrow-key move once the last arrow key is released.
        /// </summary>
        protected void HandleArrowKeysUp(Key key)
        {
            if (ArrowKeys.Contains(key) && !IsArrowKeyDown && EditorViewModel?.IsPerformingChanges == true)
            {
                CommitChangingShape();
                _arrowKeyOffset = new Vector();
            }
        }

        /// <summary>
        /// Starts an ink stroke at the pointer.
        /// </summary>
        protected void BeginInkSubpath()
        {
            InkViewModel?.BeginInking(ModelPoint);
        }

        protected void AddInkPoint()
        {
            InkViewModel?.AddInkPoint(ModelPoint);
        }

        protected void EndInkSubpath()
        {
            InkViewModel?.EndInking();
            Draw();
        }

        protected void EraseInk()
        {
            InkViewModel?.EraseInk(ModelPoint);
            Draw();
        }

        protected void EndInkErasing()
        {
            Draw();
        }

        /// <summary>
        /// Redraws the overlay: the ink, then the selection.
        /// </summary>
        protected virtual void Draw()
        {
            using (DrawingContext context = _drawing.Open())
            {
                DrawInkInto(context);
                if (EditorViewModel?.HasSelectedShape == true)
                {
                    DrawSelectionsInto(context);
                    if (EditorViewModel.IsPerformingChanges)
                    {
                        DrawMovingInto(context);
                    }

                    if (EditorViewModel.IsCrop)
                    {
                        DrawCropInto(context);
                    }
                }
            }

            InvalidateVisual();
        }

        /// <summary>
        /// Draws the selection frame and its handles.
        /// </summary>
        protected virtual void DrawSelections()
        {
            Draw();
        }

        /// <summary>
        /// Draws the shapes where the change in progress puts them.
        /// </summary>
        protected void DrawShapes(Size renderSize, Rect visibleModelArea)
        {
            Draw();
        }

        /// <summary>
        /// Draws the crop frame.
        /// </summary>
        protected void DrawCrop(Size renderSize, Rect visibleModelArea)
        {
            Draw();
        }

        /// <summary>
        /// Draws the ink of the page.
        /// </summary>
        protected void DrawInk(Size renderSize, Rect visibleModelArea)
        {
            Draw();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            drawingContext.DrawDrawing(_drawing);
        }

        /// <summary>
        /// A press on a handle starts dragging it.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            IPointViewModel handler = HitHandler(e.GetPosition(this));
            if (handler == null || EditorViewModel?.CanEditDocumentF() != true)
            {
                return;
            }

            _draggedHandler = handler;
            CaptureMouse();
            HandlerDragStarted?.Invoke(handler);
            e.Handled = true;
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            if (_draggedHandler != null)
            {
                Vector position = e.GetPosition(this) - GraphicRectInUI().TopLeft;
                _draggedHandler.Point = new Point(position.X, position.Y);
                Draw();
                e.Handled = true;
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            IPointViewModel handler = _draggedHandler;
            if (handler != null)
            {
                _draggedHandler = null;
                ReleaseMouseCapture();
                HandlerDragCompleted?.Invoke(handler);
                Draw();
                e.Handled = true;
            }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            Draw();
        }

        /// <summary>
        /// The view model changed: follow the new one.
        /// </summary>
        protected virtual void EditorViewModelChanged()
        {
            Draw();
        }

        protected virtual void ViewModel_ShapeSelectionChanged(object sender, ShapeEditorViewModel.ShapeSelectionChangedEventArgs args)
        {
            Draw();
        }

        protected virtual void ViewModel_OnBeginChanges(object sender, EventArgs e)
        {
            Focus();
        }

        protected virtual void ViewModel_OnCropStarted(object sender, EventArgs e)
        {
            HasCropShapeSelection = true;
            Draw();
        }

        protected virtual void ViewModel_OnCropEnded(object sender, EventArgs e)
        {
            HasCropShapeSelection = false;
            Draw();
        }

        private void ViewModel_OnEndChanges(object sender, EventArgs e)
        {
            Draw();
        }

        private void OnEditorViewModelChanged(ShapeEditorViewModel oldViewModel)
        {
            if (oldViewModel != null)
            {
                oldViewModel.ShapeSelectionChanged -= ViewModel_ShapeSelectionChanged;
                oldViewModel.BeginChanges -= ViewModel_OnBeginChanges;
                oldViewModel.EndChanges -= ViewModel_OnEndChanges;
                oldViewModel.CropStarted -= ViewModel_OnCropStarted;
                oldViewModel.CropEnded -= ViewModel_OnCropEnded;
                oldViewModel.ShapeChanged -= ViewModel_OnEndChanges;
            }

            ShapeEditorViewModel viewModel = EditorViewModel;
            if (viewModel != null)
            {
                viewModel.ShapeSelectionChanged += ViewModel_ShapeSelectionChanged;
                viewModel.BeginChanges += ViewModel_OnBeginChanges;
                viewModel.EndChanges += ViewModel_OnEndChanges;
                viewModel.CropStarted += ViewModel_OnCropStarted;
                viewModel.CropEnded += ViewModel_OnCropEnded;
                viewModel.ShapeChanged += ViewModel_OnEndChanges;
                HasCropShapeSelection = viewModel.IsCrop;
            }

            EditorViewModelChanged();
        }

        /// <summary>
        /// The graphic's rectangle in control units, and its bounds in model units handed to the view
        /// model for hit tests.
        /// </summary>
        private Rect GraphicRectInUI()
        {
            ICommonShapeEditor editor = EditorViewModel.Editor;
            var rect = new Rect(
                editor.GraphicOffset.X - editor.ViewPort.X,
                editor.GraphicOffset.Y - editor.ViewPort.Y,
                editor.GraphicSize.Width,
                editor.GraphicSize.Height);
            EditorViewModel.GraphicBoundsInModel = UIToModel.TransformBounds(rect);
            return rect;
        }

        private void DrawSelectionsInto(DrawingContext context)
        {
            Rect rect = GraphicRectInUI();
            context.DrawRectangle(null, SelectionPen, rect);
            foreach (Point handle in Handlers?.Select(handler => rect.TopLeft + new Vector(handler.X, handler.Y)) ?? Enumerable.Empty<Point>())
            {
                context.DrawRectangle(Brushes.White, SelectionPen,
                    new Rect(handle.X - HandleSize / 2, handle.Y - HandleSize / 2, HandleSize, HandleSize));
            }
        }

        private void DrawMovingInto(DrawingContext context)
        {
            Rect model = EditorViewModel.GraphicBoundsInModel;
            model.Offset(EditorViewModel.PendingOffset);
            context.DrawRectangle(null, MovingPen, ModelToUI.TransformBounds(model));
        }

        private void DrawCropInto(DrawingContext context)
        {
            context.DrawRectangle(null, CropPen, GraphicRectInUI());
        }

        private void DrawInkInto(DrawingContext context)
        {
            InkViewModel ink = InkViewModel;
            if (ink == null)
            {
                return;
            }

            int pageIdx = EditorViewModel?.Idx ?? 0;
            foreach (InkViewModel.InkStroke stroke in ink.GetPageStrokes(pageIdx))
            {
                if (stroke.Points.Count == 0)
                {
                    continue;
                }

                var figure = new PathFigure { StartPoint = ModelToUI.Transform(stroke.Points[0]) };
                figure.Segments.Add(new PolyLineSegment(stroke.Points.Skip(1).Select(ModelToUI.Transform), true));
                var geometry = new PathGeometry(new[] { figure });
                double width = ModelToUI.TransformBounds(new Rect(0, 0, stroke.Brush.Width, stroke.Brush.Width)).Width;
                var pen = new Pen(new SolidColorBrush(stroke.Brush.Color), Math.Max(1.0, width))
                {
                    StartLineCap = PenLineCap.Round,
                    EndLineCap = PenLineCap.Round,
                    LineJoin = PenLineJoin.Round,
                };
                context.DrawGeometry(null, pen, geometry);
            }
        }

        /// <summary>
        /// The handle under the point (control units), if any.
        /// </summary>
        private IPointViewModel HitHandler(Point point)
        {
            if (Handlers == null || EditorViewModel?.HasSelectedShape != true)
            {
                return null;
            }

            Point topLeft = GraphicRectInUI().TopLeft;
            return Handlers.FirstOrDefault(handler =>
                Math.Abs(topLeft.X + handler.X - point.X) <= HandleSize && Math.Abs(topLeft.Y + handler.Y - point.Y) <= HandleSize);
        }

        private static Pen CreateFrozenPen(Brush brush, double thickness, DashStyle dashStyle)
        {
            var pen = new Pen(brush, thickness);
            if (dashStyle != null)
            {
                pen.DashStyle = dashStyle;
            }

            pen.Freeze();
            return pen;
        }
    }
}
