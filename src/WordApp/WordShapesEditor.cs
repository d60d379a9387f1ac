/*
 * Turns mouse, touch and keyboard input on a page view into selection, moving, cropping and inking
 * of graphics, through the shape editor view model and the document controller. Page offset,
 * viewport, zoom and graphic placement arrive as dependency properties, and any change to them
 * rebuilds the UI-to-model transform that the mouse handlers and Draw use. A press records
 * DragStart. Each move then either shifts the selected shape or, for inline graphics, tracks a
 * text drop position via InlinePositioner between the begin and end inline drag commands. The
 * release commits the change and may open header or footer editing or start editing text inside
 * the graphic. Key handlers route Escape, Delete and arrow keys, and swallow keys while an ink
 * stroke or a change is in progress.
 */
using System.Linq;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Prism.Mvvm;
using quarefen.wordbe;
using MiraLor.Input;
using DocumentLibrary;
using TextEditing;
using WordApp;
using WordApp.PageView;
using WordApp.ViewModels;
using MiraLor;
using MiraLor.Controls;
using MiraLor.Utils;
using System;
using quarefen.MeasureTypes;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace WordApp
{
    /// <summary>
    /// Single-selection shape editor overlay that adds the page, zoom and inline-graphic handling
    /// to the selection, drawing and change-session logic of ShapeEditor.
    /// </summary>
    public class WordShapesEditor : ShapeEditor
    {
        /// <summary>
        /// Fixed 0.75 scale that ends every UI-to-model chain. It is the whole transform until
        /// UpdateTransform first runs with a selection or ink editing, so a UI length of 100 maps
        /// to 75.
        /// </summary>
        public static readonly Transform LibToWPFTransform = new ScaleTransform(0.75, 0.75);
        /// <summary>
        /// PageOffset and ViewPort share ViewPortChanged, so moving either one rebuilds the
        /// UI-to-model transform.
        /// </summary>
        public static readonly DependencyProperty PageOffsetProperty = DependencyProperty.Register("PageOffset",
         typeof(Point), typeof(TextEditor), new PropertyMetadata(ViewPortChanged));

        public static readonly DependencyProperty ViewPortProperty = DependencyProperty.Register("ViewPort",
            typeof(Rect), typeof(TextEditor), new PropertyMetadata(ViewPortChanged));

        /// <summary>
        /// Rectangle returned by InlinePositioner for the current drop position during an inline
        /// drag. It has no change callback, so setting it does not rebuild the transform.
        /// </summary>
        public static readonly DependencyProperty InlineDragRectProperty = DependencyProperty.Register("InlineDragRect",
            typeof(Rect), typeof(TextEditor), new PropertyMetadata(default(Rect)));

        /// <summary>
        /// Zoom factor of the page view. Its inverse is used in ZoomTransform, and any change
        /// rebuilds the transform.
        /// </summary>
        public static readonly DependencyProperty ZoomScaleProperty = DependencyProperty.Register("ZoomScale",
            typeof(float), typeof(TextEditor), new PropertyMetadata(ZoomScaleChanged));

        /// <summary>
        /// Where the graphic sits in the view and how large it is. The offset feeds the inline
        /// drop-point math, both values feed the automation bounding box, and either one rebuilds
        /// the transform on change.
        /// </summary>
        public static readonly DependencyProperty GraphicOffsetProperty = DependencyProperty.Register("GraphicOffset",
            typeof(Point), typeof(TextEditor), new PropertyMetadata(GraphicOffsetChanged));

        public static readonly DependencyProperty GraphicSizeProperty = DependencyProperty.Register("GraphicSize",
            typeof(Size), typeof(TextEditor), new PropertyMetadata(GraphicSizeChanged));

        /// <summary>
        /// True when the edited graphic sits inline in text. Such graphics move by choosing a text
        /// position rather than by changing geometry, and Back or Delete is handled for them even
        /// while an arrow key is down.
        /// </summary>
        public static readonly DependencyProperty IsInlineProperty = DependencyProperty.Register(
            "IsInline",
            typeof(bool), typeof(WordShapesEditor), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Gives the text position and caret rectangle for a point. It must be set before an inline
        /// drag starts, since both drag paths call it directly.
        /// </summary>
        public static readonly DependencyProperty InlinePositionerProperty = DependencyProperty.Register(
            "InlinePositioner",
            typeof(IShapeEditorPosition), typeof(WordShapesEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Text offset chosen by the last inline drag step. It binds two-way by default, so the
        /// bound source receives the drop position.
        /// </summary>
        public static readonly DependencyProperty InlineTextPositionProperty = DependencyProperty.Register("InlineTextPosition",
            typeof(int), typeof(WordShapesEditor), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Set while text inside the graphic is being edited. It suppresses focus grabs, shape
        /// dragging, arrow-key release handling and outline drawing.
        /// </summary>
        public static readonly DependencyProperty IsEditingTextProperty = DependencyProperty.Register("IsEditingText",
            typeof(bool), typeof(WordShapesEditor), new FrameworkPropertyMetadata());

        /// <summary>
        /// Executed with this editor as the parameter when an inline drag begins; when null,
        /// nothing runs.
        /// </summary>
        public static readonly DependencyProperty BeginInlineDragCommandProperty =
            DependencyProperty.Register("BeginInlineDragCommand", typeof(ICommand), typeof(WordShapesEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Executed with this editor as the parameter from EndDragSelectedShape when an inline drag
        /// ends.
        /// </summary>
        public static readonly DependencyProperty EndInlineDragCommandProperty =
            DependencyProperty.Register("EndInlineDragCommand", typeof(ICommand), typeof(WordShapesEditor),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Free-hand drawing cursor shared by all instances and loaded by UpdateCursor on first
        /// use.
        /// </summary>
        private static System.Windows.Input.Cursor CursorFreeHandDrawing = null;
        /// <summary>
        /// Single selection only; the same value is passed to SheetHit when a click picks a shape
        /// inside a group.
        /// </summary>
        protected override bool MultiSelection => false;
        /// <summary>
        /// Mapping returned by UIToModel. It is replaced only when UpdateTransform runs with a
        /// selection or ink editing, so otherwise the last chain built stays in effect.
        /// </summary>
        private GeneralTransform uiToModelTransform;
        /// <summary>
        /// True from the first drag step on an inline graphic until EndDragSelectedShape clears it.
        /// While set, moves update the text drop position instead of the shape geometry, and
        /// viewport changes apply no shape changes.
        /// </summary>
        private bool IsInInlineDrag;

        /// <summary>
        /// Hides the base property so that a drag cannot start when the document cannot be edited:
        /// the setter drops every assignment in that state, including the reset to null. Code that
        /// works through the base type reaches base.DragStart directly and skips this check.
        /// </summary>
        protected new Point? DragStart
        {
            get => base.DragStart;
            set
            {
                if (EditorViewModel.CanEditDocumentF())
                {
                    base.DragStart = value;
                }
            }
        }

        new public Transform ZoomTransform
        {
            get
            {
                // Inverse of the zoom, because this maps UI space back to model space; a ZoomScale
                // of 2 gives a 0.5 scale and 1.25 gives 0.8.
                float scale = 1 / ZoomScale;
                return new ScaleTransform(scale, scale);
            }
        }

        new public Transform PagePositionTransform
        {
            get
            {
                // Shifts UI points so that the page's top-left corner becomes the origin.
                return new TranslateTransform(-PageOffset.X, -PageOffset.Y);
            }
        }

        public Transform ScrollTransform
        {
            get
            {
                // Adds the scrolled viewport origin back, so points are measured from the page
                // content rather than from the visible window.
                return new TranslateTransform(ViewPort.X, ViewPort.Y);
            }
        }

        public override GeneralTransform UIToModel
        {
            get
            {
                return uiToModelTransform;
            }
        }

        public float ZoomScale
        {
            get => (float)GetValue(ZoomScaleProperty);
            set => SetValue(ZoomScaleProperty, value);
        }

        public Point GraphicOffset
        {
            get => ((Point)GetValue(GraphicOffsetProperty));
            set => SetValue(GraphicOffsetProperty, value);
        }

        public Size GraphicSize
        {
            get => ((Size)GetValue(GraphicSizeProperty));
            set => SetValue(GraphicSizeProperty, value);
        }

        public Point PageOffset
        {
            get => ((Point)GetValue(PageOffsetProperty));
            set => SetValue(PageOffsetProperty, value);
        }

        public Rect ViewPort
        {
            get => ((Rect)GetValue(ViewPortProperty));
            set => SetValue(ViewPortProperty, value);
        }

        public Rect InlineDragRect
        {
            get => (Rect)GetValue(InlineDragRectProperty);
            set => SetValue(InlineDragRectProperty, value);
        }

        public bool IsInline
        {
            get => (bool)GetValue(IsInlineProperty);
            set => SetValue(IsInlineProperty, value);
        }

        public IShapeEditorPosition InlinePositioner
        {
            get => (IShapeEditorPosition)GetValue(InlinePositionerProperty);
            set => SetValue(InlinePositionerProperty, value);
        }

        public int InlineTextPosition
        {
            get => (int)GetValue(InlineTextPositionProperty);
            set => SetValue(InlineTextPositionProperty, value);
        }

        public bool IsEditingText
        {
            get => (bool)GetValue(IsEditingTextProperty);
            set => SetValue(IsEditingTextProperty, value);
        }


        public ICommand BeginInlineDragCommand
        {
            get => (ICommand)GetValue(BeginInlineDragCommandProperty);
            set => SetValue(BeginInlineDragCommandProperty, value);
        }

        public ICommand EndInlineDragCommand
        {
            get => (ICommand)GetValue(EndInlineDragCommandProperty);
            set => SetValue(EndInlineDragCommandProperty, value);
        }

        /// <summary>
        /// All four change callbacks do the same thing; the 'as' cast makes them do nothing on any
        /// other object type.
        /// </summary>
        private static void ViewPortChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WordShapesEditor)?.UpdateTransform();
        }

        private static void ZoomScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WordShapesEditor)?.UpdateTransform();
        }

        private static void GraphicOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WordShapesEditor)?.UpdateTransform();
        }

        private static void GraphicSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as WordShapesEditor)?.UpdateTransform();
        }

        /// <summary>
        /// The transparent background makes the whole stretched area hit-testable, so clicks
        /// anywhere reach the mouse handlers. The transform starts as the bare 0.75 scale.
        /// </summary>
        public WordShapesEditor()
        {
            Background = Brushes.Transparent;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            uiToModelTransform = LibToWPFTransform;
            IsVisibleChanged += IsVisibleChanged_EventHandler;
            KeyDown += WordShapesEditor_KeyDown;
            KeyUp += WordShapesEditor_KeyUp;
            PreviewKeyDown += WordShapesEditor_PreviewKeyDown;
        }

        ~WordShapesEditor()
        {
            // Removes any ContextPopupClosed subscription that IsVisibleChanged_EventHandler left
            // on ContextPopupService.
            ContextPopupService.ContextPopupClosed -= ContextPopupClosed;
        }

        public void IsVisibleChanged_EventHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing first keeps at most one subscription, whether the editor is being shown or
            // hidden.
            ContextPopupService.ContextPopupClosed -= ContextPopupClosed;

            if ((bool)e.NewValue)
            {
                // Deferred through the dispatcher at Send priority, so focus is handled after this
                // visibility change has been processed.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!IsEditingText)
                    {
                        // While a context menu is open, focus is taken only after the menu closes,
                        // through ContextPopupClosed.
                        if (ContextPopupService.IsContextMenuVisible)
                        {
                            ContextPopupService.ContextPopupClosed += ContextPopupClosed;
                        }
                        else
                        {
                            Focus();
                        }
                    }
                }), DispatcherPriority.Send);
            }
        }

        protected void ContextPopupClosed(object sender, EventArgs e)
        {
            if (!IsEditingText)
            {
                // Takes focus back only when keyboard focus sits on an AccessibilityTextBox; focus
                // anywhere else is left alone.
                if(Keyboard.FocusedElement is AccessibilityTextBox)
                {
                    Focus();
                }
            }
        }

        /// <summary>
        /// True while an ink insert or erase is pending and a stroke is in progress, meaning the
        /// left button is down or a touch is over the editor. The key handlers OR this into
        /// Handled, so keys are swallowed mid-stroke.
        /// </summary>
        private bool ShouldPreventKeyboardKeyHandling()
        {
            var prevent = ((PendingInsertInk || PendingEraseInk) && 
                           (Mouse.LeftButton == MouseButtonState.Pressed || AreAnyTouchesOver));

            return prevent;
        }

        private void WordShapesEditor_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the preview event handled stops the bubbling KeyDown, so
            // WordShapesEditor_KeyDown does not run while the view model is applying changes.
            if (EditorViewModel.IsPerformingChanges)
            {
                e.Handled = true;
            }
        }

        private void WordShapesEditor_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape leaves crop mode first. Only when not cropping does it leave ink mode, by
            // clearing the brush and the model's ink flag, and that requires the DataContext to be
            // a GraphicViewModel.
            if (e.Key == Key.Escape)
            {
                if (EditorViewModel.IsCrop)
                {
                    EditorViewModel.ToggleCrop();
                    e.Handled = true;
                }
                else if (InkViewModel?.IsEditingInk == true && DataContext is GraphicViewModel)
                {
                    InkViewModel.InkBrush = null;
                    (DataContext as GraphicViewModel).Model.IsInInkMode = false;
                    e.Handled = true;
                }
                // The cursor refresh is queued at Background priority so that it sees the mode
                // change. Escape never reaches the Delete or arrow handling below.
                Dispatcher.BeginInvoke(new Action(UpdateCursor), DispatcherPriority.Background);
                e.Handled |= ShouldPreventKeyboardKeyHandling();
                return;
            }

    #region inline
            // Inline graphics outside crop mode handle only Back and Delete here; arrow keys do
            // not nudge them.
            if (IsInline && !EditorViewModel.IsCrop)
            {
                switch (e.Key)
                {
                    case Key.Back:
                    case Key.Delete:
                        // Runs only on the key-down edge and only if the Delete command is enabled
                        // for this element; otherwise the key stays unhandled.
                        if (!e.IsUp && EditingCommands.Delete.CanExecute(null, this))
                        {
                            EditingCommands.Delete.Execute(null, this);
                            e.Handled = true;
                        }
                        break;
                }

            }
            else if (IsArrowKeyDown)
            {
                // Arrows move the shape only when ink editing is known to be off. With no
                // InkViewModel the comparison is false, yet the key is still marked handled.
                if (InkViewModel?.IsEditingInk == false)
                {
                    HandleArrowKeysDown();
                }

                e.Handled = true;
            }
            else
            {
                // Same Back and Delete handling for non-inline shapes, or for any shape in crop
                // mode, when no arrow key is down.
                switch (e.Key)
                {
                    case Key.Back:
                    case Key.Delete:
                        if (!e.IsUp && EditingCommands.Delete.CanExecute(null, this))
                        {
                            EditingCommands.Delete.Execute(null, this);
                            e.Handled = true;
                        }
                        break;
                }
            }
            #endregion inline

            e.Handled |= ShouldPreventKeyboardKeyHandling();
        }

        private void WordShapesEditor_KeyUp(object sender, KeyEventArgs e)
        {
            if (EditorViewModel is null)
            {
                return;
            }

            // Arrow key releases are handled only with a selected shape and not while text inside
            // it is being edited.
            if (EditorViewModel.HasSelectedShape && !IsEditingText)
            {
                HandleArrowKeysUp(e.Key);
            }

            e.Handled |= ShouldPreventKeyboardKeyHandling();
        }

        /// <summary>
        /// Builds the chain UI, then page origin, then scroll, then inverse zoom, then 0.75, and
        /// redraws at Render priority. With PageOffset (20,10), ViewPort origin (0,0) and ZoomScale
        /// 2, the UI point (100,50) becomes (80,40), stays (80,40), then (40,20), then (30,15).
        /// Without a selection or ink editing, nothing is rebuilt or redrawn.
        /// </summary>
        public void UpdateTransform()
        {
            if (EditorViewModel?.HasSelectedShape == true || InkViewModel?.IsEditingInk == true)
            {
                var transform = new TransformGroup();
                transform.Children.Add(this.PagePositionTransform);
                transform.Children.Add(this.ScrollTransform);
                transform.Children.Add(this.ZoomTransform);
                transform.Children.Add(LibToWPFTransform);
                this.uiToModelTransform = transform;
                this.Dispatcher.BeginInvoke(new Action(() => this.Draw()), DispatcherPriority.Render);
            }
        }

        public void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pending ink tools take the press before any shape selection. Insert starts a new
            // subpath at the press point; erase only records where the stroke began.
            if (PendingInsertInk)
            {
                DragStart = UIPoint;
                BeginInkSubpath();
                return;
            }
            if (PendingEraseInk)
            {
                DragStart = UIPoint;
                return;
            }

            // EditorViewModel must be a WordShapeEditorViewModel here, because the header and
            // footer checks go through its GraphicViewModel.
            WordShapeEditorViewModel factory = EditorViewModel as WordShapeEditorViewModel;

            // For a graphic in a header or footer, a single click starts selection only on the
            // header or footer area or over a shape, and is ignored elsewhere. Double clicks
            // select without that check.
            if (factory.GraphicViewModel.IsHeaderFooter && e.ClickCount == 1)
            {
                HitGraphicArea hitArea = factory.GraphicViewModel.WordShapesEditor.getHitArea((float)ModelPoint.X, (float)ModelPoint.Y, factory.GraphicViewModel.PageIdx);
                bool isOverShape = EditorViewModel.IsOverShape(ModelPoint);

                if ((hitArea == HitGraphicArea.HEADER_AREA || hitArea == HitGraphicArea.FOOTER_AREA) || isOverShape)
                {
                    DragStart = UIPoint;
                    AddShapeSelection(e.ClickCount);
                }
            }
            else
            {
                DragStart = UIPoint;
                AddShapeSelection(e.ClickCount);
            }

            // Capture keeps move and release events arriving even if the pointer leaves the
            // element during the drag.
            if (EditorViewModel.HasSelectedShape)
            {
                CaptureMouse();
            }
        }

        /// <summary>
        /// Inline graphics are never reshaped through the base change pipeline; dragging them only
        /// moves a text insertion point.
        /// </summary>
        public override bool CanPerformChangesOnDrag()
        {
            return !IsInline;
        }

        /// <summary>
        /// Viewport scrolling during an inline drag must not apply shape changes.
        /// </summary>
        public override bool CanPerformChangesOnViewPortChanged()
        {
            return !IsInInlineDrag;
        }

        /// <summary>
        /// Returns true only when it ended an inline drag and ran EndInlineDragCommand.
        /// OnMouseLeftButtonUp reads false as meaning that a plain click may still select inside a
        /// group.
        /// </summary>
        public override bool EndDragSelectedShape()
        {
            if (IsInInlineDrag)
            {
                IsInInlineDrag = false;
                EndInlineDragCommand?.Execute(this);
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void DragSelectedShape(Point offsetInModel, Point dragStartInModel)
        {
            // Non-inline shapes start the view model's change session on the first drag step.
            if (CanPerformChangesOnDrag() && !EditorViewModel.IsPerformingChanges)
            {
                BeginChangingShape();
            }
            // The first drag step on an inline graphic outside crop mode switches to inline drag
            // and announces it through BeginInlineDragCommand.
            if (IsInline && !IsInInlineDrag && !EditorViewModel.IsCrop)
            {
                IsInInlineDrag = true;
                BeginInlineDragCommand?.Execute(this);
            }

            if (IsInInlineDrag)
            {
                // The drop point is the drag start, minus GraphicOffset, plus the drag offset and
                // the viewport origin, then mapped to UI space. Start (100,100), GraphicOffset
                // (10,20), offset (5,-5) and ViewPort origin (0,50) give (90,80), then (95,75),
                // then (95,125) before ModelToUI.
                int pos;
                Point point = dragStartInModel;
                point.Offset(-GraphicOffset.X, -GraphicOffset.Y);
                point.Offset(offsetInModel.X, offsetInModel.Y);
                point.Offset(ViewPort.X, ViewPort.Y);
                point = ModelToUI.Transform(point);
                InlineDragRect = InlinePositioner.InlinePositionForPoint(point, out pos);
                InlineTextPosition = pos;
            }
            else
            {
                base.DragSelectedShape(offsetInModel, dragStartInModel);
            }
        }

        public override void BeginChangingShape()
        {
            // Takes keyboard focus so that Escape, Delete and arrow keys reach this editor during
            // the change.
            Focus();
            base.BeginChangingShape();
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Reacts only after a press has set DragStart and the pointer has moved away from it
            // in model space.
            if (DragStart.HasValue && OffsetInModel != new Point(0d, 0d))
            {
                Point offset = OffsetInModel;
                if (offset.X != 0.0 || offset.Y != 0.0)
                {
                    // Ink insert appends a point and redraws ink over the model rectangle that
                    // covers the visible area; erase runs EraseInk.
                    if (PendingInsertInk)
                    {
                        AddInkPoint();
                        DrawInk(RenderSize, UIToModel.TransformBounds(new Rect(RenderSize)));
                    }
                    else if (PendingEraseInk)
                    {
                        EraseInk();
                    }
                    else if (EditorViewModel.HasSelectedShape && !IsEditingText)
                    {
                        // The first move starts either an inline drag or a change session; later
                        // moves find IsPerformingChanges or IsInInlineDrag already set.
                        if (!EditorViewModel.IsPerformingChanges)
                        {
                            if (IsInline && !EditorViewModel.IsCrop)
                            {
                                if (!IsInInlineDrag)
                                {
                                    IsInInlineDrag = true;
                                    BeginInlineDragCommand?.Execute(this);
                                }
                            }
                            else
                            {
                                BeginChangingShape();
                            }
                        }

                        if (IsInInlineDrag)
                        {
                            // Unlike DragSelectedShape, this uses the pointer position relative to
                            // this element, minus GraphicOffset and plus the viewport origin, with
                            // no ModelToUI step.
                            int pos;
                            Point point = e.GetPosition(this);
                            point.Offset(-GraphicOffset.X, -GraphicOffset.Y);
                            point.Offset(ViewPort.X, ViewPort.Y);
                            InlineDragRect = InlinePositioner.InlinePositionForPoint(point, out pos);
                            InlineTextPosition = pos;
                        }
                        else
                        {
                            // Non-inline shapes follow the pointer by the model-space offset from
                            // the press point.
                            EditorViewModel.ChangeSelectedShapePosition(offset);
                        }
                    }
                }
                else if (!IsEditingText)
                {
                    DragSelectedShape(OffsetInModel, DragStartModel);
                }
            }
            // Runs on every move, with or without a drag, so the cursor always reflects what is
            // under the pointer.
            UpdateCursor();
        }



        /// <summary>
        /// Cursor precedence: free-hand pen, then eraser, then the active mouse selection command,
        /// then move over the crop area in crop mode, then I-beam over text in a shape, then move
        /// over any shape, and arrow otherwise.
        /// </summary>
        public void UpdateCursor()
        {
            MouseSelectionCommand mouseSelectionCommand = (EditorViewModel as WordShapeEditorViewModel)?.MouseSelectionCommand;
            Point modelPoint = ModelPoint;
            if (PendingInsertInk)
            {
                // Loads the cursor file into the shared static field on first use; later calls
                // reuse it.
                CursorUtils.EnsureCursor(ref CursorFreeHandDrawing, "FreeDraw.cur");
                Cursor = CursorFreeHandDrawing;
            }
            else if (PendingEraseInk)
            {
                Cursor = EraserCursor;
            }
            else if (mouseSelectionCommand != null)
            {
                Cursor = mouseSelectionCommand.GetCursor();
            }
            else if (EditorViewModel.IsCrop && EditorViewModel.IsOverCropArea(modelPoint))
            {
                Cursor = System.Windows.Input.Cursors.SizeAll;
            }
            else
            {
                Cursor = (EditorViewModel as WordShapeEditorViewModel)?.IsOverText(ModelPoint, this.UIToModel) == true ? System.Windows.Input.Cursors.IBeam :
                      (EditorViewModel as WordShapeEditorViewModel)?.SheetHitShape(ModelPoint, this.UIToModel) != null ? System.Windows.Input.Cursors.SizeAll
                                                                  : System.Windows.Input.Cursors.Arrow;


            }
        }

        public void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Release ends the ink subpath or erase stroke. The shape handling below runs only
            // when no ink tool is pending and a press recorded DragStart.
            if (PendingInsertInk)
            {
                EndInkSubpath();
            }
            else if (PendingEraseInk)
            {
                EndInkErasing();
            }
            else if (DragStart is { } dragStart)
            {
                WordApp.ViewModels.WordShapeEditorViewModel wordVM = EditorViewModel as WordShapeEditorViewModel;
                quarefen.wordbe.WordShapesEditor wordController = wordVM.GraphicViewModel.WordShapesEditor;
                // A release at exactly the press point on a shape group, with no inline drag
                // ended, hit-tests once more to select the shape inside the group. Any movement,
                // even one unit, skips this.
                if (!EndDragSelectedShape() && ClickOnShapeGroup && dragStart.X == UIPoint.X && dragStart.Y == UIPoint.Y)
                {
                    EditorViewModel.SheetHit(ModelPoint, 1, MultiSelection);
                }
                else if (!EditorViewModel.HasSelectedShape)
                {
                    // If nothing is selected after the press, the selection state is cleared.
                    RemoveShapeSelection();
                }
                else if (EditorViewModel.IsPerformingChanges && !IsEditingText)
                {
                    // Finishing a move passes the release point, converted with ipToPixels, to the
                    // document controller before the shape change is committed.
                    Point point = e.GetPosition(this);

                    wordController.setGrMoveCursorInPage(new Pixels((float)wordVM.PixelsAndIPs.ipToPixels(point.X)),
                        new Pixels((float)wordVM.PixelsAndIPs.ipToPixels(point.Y)));
                    CommitChangingShape();
                }

                // A single click on a header or footer area, and not over a shape, opens header or
                // footer editing.
                if (wordVM.GraphicViewModel.IsHeaderFooter && e.ClickCount == 1)
                {
                    HitGraphicArea hitArea = wordController.getHitArea((float)ModelPoint.X, (float)ModelPoint.Y, wordVM.GraphicViewModel.PageIdx);
                    bool isOverShape = EditorViewModel.IsOverShape(ModelPoint);
                    bool headerFooterHit = hitArea == HitGraphicArea.HEADER_AREA || hitArea == HitGraphicArea.FOOTER_AREA;

                    if (!isOverShape && headerFooterHit)
                    {
                        if (hitArea == HitGraphicArea.HEADER_AREA)
                            ((wordVM.GraphicViewModel.Model as WordPagesViewModel)).OpenHeader();
                        else
                            ((wordVM.GraphicViewModel.Model as WordPagesViewModel)).OpenFooter();
                    }
                }

                // If the model reports a text cursor inside a graphic at the release point, text
                // editing starts there.
                Point p = e.GetPosition(this);
                quarefen.wordbe.Cursor cursor = wordVM?.GraphicViewModel?.Model?.GetCursorShapeEditorPosition(p);
                if (cursor != null && wordVM != null)
                {
                    wordVM.GraphicViewModel?.Model?.StartEditTextOfGraphicAtCursor(cursor, p);
                }

            }
            // Reset on every release, ink strokes included, and the capture taken on the press is
            // released.
            TouchUIPoint = null;
            DragStart = null;
            ReleaseMouseCapture();
        }

        override protected void Draw()
        {
            // Nothing is drawn without a selection. Outlines are drawn during a change or crop
            // unless text is being edited, and the crop overlay is drawn in crop mode. Both are
            // skipped when the element has zero size, while selections are still drawn.
            if (EditorViewModel.HasSelectedShape)
            {
                if (RenderSize.Width != 0 && RenderSize.Height != 0)
                {
                    if (EditorViewModel.IsPerformingChanges || EditorViewModel.IsCrop)
                    {
                        if (!IsEditingText)
                        {
                            DrawShapes(RenderSize, UIToModel.TransformBounds(new Rect(RenderSize)));
                        }
                    }
                    if (EditorViewModel.IsCrop)
                    {
                        DrawCrop(RenderSize, UIToModel.TransformBounds(new Rect(RenderSize)));
                    }
                }
                DrawSelections();
            }
        }

        override protected void DrawSelections()
        {
            if (EditorViewModel.HasSelectedShape)
            {
                base.DrawSelections();
            }
        }

        protected override void ViewModel_ShapeSelectionChanged(object sender, ShapeEditorViewModel.ShapeSelectionChangedEventArgs args)
        {
            // Events that neither select nor unselect anything do not reach the base handler.
            if (args.Selected.Count() > 0 || args.Unselected.Count() > 0)
            {
                base.ViewModel_ShapeSelectionChanged(sender, args);
            }
        }

        protected override void ViewModel_OnBeginChanges(object sender, EventArgs e)
        {
            base.ViewModel_OnBeginChanges(sender, e);
            // The redraw is queued at Render priority so that the outlines of the new change
            // session appear.
            this.Dispatcher.BeginInvoke(new Action(() => this.Draw()), DispatcherPriority.Render);
        }

        protected override void ViewModel_OnCropStarted(object sender, EventArgs e)
        {
            // Together with the check in ViewModel_OnCropEnded, this runs the base crop start only
            // without a crop selection, so each transition runs once.
            if (!HasCropShapeSelection)
            {
                base.ViewModel_OnCropStarted(sender, e);
            }
        }

        protected override void ViewModel_OnCropEnded(object sender, EventArgs e)
        {
            // The base crop end runs only when a crop selection exists.
            if (HasCropShapeSelection)
            {
                base.ViewModel_OnCropEnded(sender, e);
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new WordShapesEditorAutomationPeer(this);
        }

        protected override void EditorViewModelChanged()
        {
            // A non-null EditorViewModel must be a WordShapeEditorViewModel. Removing before
            // adding keeps a single handler when the same graphic view model is seen again.
            base.EditorViewModelChanged();
            if (EditorViewModel != null)
            {
                WordApp.ViewModels.WordShapeEditorViewModel wordVM = EditorViewModel as WordShapeEditorViewModel;
                wordVM.GraphicViewModel.PropertyChanged -= GrVM_PropertyChanged;
                wordVM.GraphicViewModel.PropertyChanged += GrVM_PropertyChanged;
            }
        }

        private void GrVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Input method editing is re-evaluated whenever the graphic selection changes.
            if (e.PropertyName == nameof(GraphicViewModel.HasSelectedGraphic))
            {
                UpdateInputEnabled();
            }
        }

        private void UpdateInputEnabled()
        {
            // The IME is enabled only when the document allows change commands; a null anywhere
            // along the chain yields false and disables it.
            bool changeEnabled = (EditorViewModel as WordApp.ViewModels.WordShapeEditorViewModel)?.GraphicViewModel?.Model?.DocumentViewModel?.CanExecuteCommandWithFlags(
                                            CommandTypeFlags.ChangeCommand) ?? false;

            InputMethod.SetIsInputMethodEnabled(this, changeEnabled);
        }
    }
}
