/*
 * Code-behind for a WPF page view of a word-processing document. It sends mouse, touch, stylus,
 * keyboard and drag-drop input either to a shapes editor or to the base view, depending on the
 * view model's print-preview, ink, paste-format and text-box-editing state. A left press stores
 * the shapes editor that took it in _mouseDownShapesEditor, so the matching release goes to that
 * same editor; the field is cleared on every release. Drag-over picks the drag effect and scrolls
 * near the edges, and drop inserts files, pastes rich data or inserts plain text. Shape text
 * editing starts on a double click, a double tap, a typed key or a touch, and stops on a press
 * outside the text bounds.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.InteropServices;
using quarefen.wordbe;
using String = System.String;
using MiraLor;
using MiraLor.ViewModels;
using MiraLor.Input;
using System.Windows.Threading;
using WordApp.BaseWordView;
using WordApp.DocProperties;
using WordApp.Utils;

namespace WordApp.PageView
{
    /// <summary>
    /// Interaction logic for WordPagesView.xaml
    /// </summary>
    public partial class WordPagesView : WordBaseView
    {
        public WordPagesView()
        {
            InitializeComponent();
            // Every scroll change copies the offsets and viewport size into the view model's
            // Viewport, so the view model always knows the visible rectangle; changes are ignored
            // until a view model is set.
            xScrollViewer.ScrollChanged += (sender, e) => { if (_myViewModel != null) _myViewModel.Viewport = new Rect(e.HorizontalOffset, e.VerticalOffset, e.ViewportWidth, e.ViewportHeight); };
            // Gives the base view this scroll viewer as the one that holds the viewport.
            ViewportScrollViewer = xScrollViewer;
        }

        private void ZoomableCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            // The sender is cast directly, so this handler must only be attached to a
            // ZoomableCanvas; it becomes the base view's items panel.
            MyItemsPanel = (WordApp.Views.ZoomableCanvas)sender;

            //ensure that when the primary sdoc is opened, this view will get the focus and the cursor will be displayed
            FocusCursor(true);
        }

        /// <summary>
        /// Returns true, and marks the event handled when an event is given, if there is no view
        /// model or the view model is in print preview; callers then return at once. A null event
        /// is allowed and only skips the Handled flag.
        /// </summary>
        private bool CannotExecutePrintPreviewFunction(RoutedEventArgs e)
        {
            if (_myViewModel != null && _myViewModel.InPrintPreviewMode == false)
            {
                return false;
            }

            if (e != null)
            {
                e.Handled = true;
            }
            return true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (!CanExecuteAnyFunction(e))
            {
                return;
            }

            // Ink drawing is prepared with the click position in view-model coordinates before any
            // shape routing, so it happens even when a shape takes the press.
            _myViewModel.PrepareForInkDraw(GetMousePositionForViewModel(e));

            // The null-conditional chain turns a missing view model or document view model into
            // false.
            bool isInPasteFormat = _myViewModel?.DocumentViewModel?.IsPasteFormatMouseCursorChecked == true;
            if (!isInPasteFormat)
            {
                WordShapesEditor wordShapeEditor = GetWordShapeEditor();
                // The shapes editor gets the press only while no text box is being edited.
                if (wordShapeEditor != null && _myViewModel.IsEditingTextBox == false)
                {
                    // If we double click on an already selected shape, start edit text
                    if (wordShapeEditor.EditorViewModel.HasSelectedShape)
                    {
                        // A double click inside the selected graphic starts text editing and ends
                        // handling here; if editing did not start, the press goes on as a normal
                        // shape press.
                        if (StartEditShapeOnDoubleClickHandler(this, e) == true)
                        {
                            return;
                        }
                    }

                    if (_myViewModel.IsInInkMode)
                    {
                        // In ink mode the editor captures the mouse, so moves and the release
                        // reach it even if the pointer leaves the editor.
                        wordShapeEditor.CaptureMouse();
                    }
                    // Stored so OnMouseLeftButtonUp sends the release, and the capture release, to
                    // the same editor instance.
                    _mouseDownShapesEditor = wordShapeEditor;
                    wordShapeEditor.OnMouseLeftButtonDown(this, e);
                }
            }

            // Base text handling runs only outside ink and paste-format mode, and only when the
            // editor that took the press has no selected shape afterwards; with no stored editor
            // the `!= true` test passes.
            if (_myViewModel.IsInInkMode == false && !isInPasteFormat &&
                _mouseDownShapesEditor?.EditorViewModel.HasSelectedShape != true)
            {
                base.OnMouseLeftButtonDown(e);
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            bool isInPasteFormat = _myViewModel?.DocumentViewModel?.IsPasteFormatMouseCursorChecked == true;
            // Only an editor that received the matching press gets the release.
            if (!isInPasteFormat && _mouseDownShapesEditor != null)
            {
                _mouseDownShapesEditor.OnMouseLeftButtonUp(this, e);
                if (_myViewModel.IsInInkMode)
                {
                    _mouseDownShapesEditor.ReleaseMouseCapture();
                }
            }

            // Mirrors the press rule, so base handling of the release is skipped when a shape was
            // selected by this click.
            if (!isInPasteFormat && _mouseDownShapesEditor?.EditorViewModel.HasSelectedShape != true)
            {
                base.OnMouseLeftButtonUp(e);
            }

            // Cleared on every path, so the next press starts without a stale editor.
            _mouseDownShapesEditor = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (CannotExecutePrintPreviewFunction(e))
            {
                return;
            }

            WordShapesEditor wordShapeEditor = GetWordShapeEditor();
            // Moves go to the shapes editor only when no text box is being edited and the document
            // accepts any command; otherwise the base view handles them.
            if (wordShapeEditor != null && _myViewModel.IsEditingTextBox == false
                && _myViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand))
            {
                wordShapeEditor.OnMouseMove(this, e);
            }
            else
            {
                base.OnMouseMove(e);
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (CannotExecutePrintPreviewFunction(e))
            {
                return;
            }

            base.OnMouseRightButtonDown(e);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            // The flag is reset before the print-preview check, so it is cleared even when the
            // release is swallowed.
            CaptureMouseForClick = false;

            if (CannotExecutePrintPreviewFunction(e))
            {
                return;
            }

            base.OnMouseRightButtonUp(e);
        }

        /// <summary>
        /// Tells the shape handler view model that dragging started; the matching EndedMoving call
        /// is in the completed handler below.
        /// </summary>
        private void ShapeEditorView_HandlerDragStarted(IPointViewModel handlerModel)
        {
            (handlerModel as ShapeHandlerViewModel).StartedMoving();
        }

        private void ShapeEditorView_HandlerDragCompleted(IPointViewModel handlerModel)
        {
            (handlerModel as ShapeHandlerViewModel).EndedMoving();
        }

        #region ControlDragDrop

        private void UserControl_Drop(object sender, DragEventArgs e)
        {
            // Starts unhandled; a file drop that InsertImages rejects, or a format not listed
            // below, stays unhandled for other handlers.
            e.Handled = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                String[] files = (String[])e.Data.GetData(DataFormats.FileDrop);
                // Only when InsertImages reports true is the drop taken.
                if (_myViewModel.DocumentEditorCommands.InsertImages(files))
                {
                    e.Handled = true;
                    return;
                }
            }
            else if (e.Data.GetDataPresent(ISystemClipboard.DocxClipboardType) || e.Data.GetDataPresent(DataFormats.Rtf))
            {
                //We use the default Ctrl = Copy logic.
                //Ctrl + Move won't work for us, and Move doesn't seem to work for moving in the sdoc.
                if (e.Effects.HasFlag(DragDropEffects.Move) || e.AllowedEffects.HasFlag(DragDropEffects.Move))
                {
                    //Control drop for native case... we really want to do a copy
                    if (!e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                    {
                        // Without Ctrl, a drop that allows Move is treated as a move inside the
                        // document.
                        DataObject dataObject = e.Data as DataObject;

                        // If the data is not a DataObject, the move call is skipped and the effect
                        // is still reported as Move; a failed move reports None.
                        if (dataObject != null && !_myViewModel.DoDragDropMoveInsideWord(dataObject))
                        {
                            e.Effects = DragDropEffects.None;
                        }
                        else
                        {
                            e.Effects = DragDropEffects.Move;
                        }

                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // Ctrl turns the drop into a copy, which falls through to the paste below.
                        e.Effects = DragDropEffects.Copy;
                    }
                }
                else
                {
                    //Otherwise Move has the same effect as Ctrl/Copy
                    e.Effects = DragDropEffects.Copy;
                }

                // Wrap the drag and drop object to prevent disposing
                CopyPaste.WindowsDragDropDataObject dragDropDataObject = new CopyPaste.WindowsDragDropDataObject(e.Data as DataObject);

                // Pastes through the wrapper with PasteType UseThemeFormatting and 0 as the second
                // argument, then marks the drop handled.
                _myViewModel.Model.paste(dragDropDataObject, 0, new quarefen.wordbe.PasteType(PasteFormatType.UseThemeFormatting));

                e.Handled = true;
                return;
            }
            else if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                // The using block shows a wait cursor for the whole text insert and restores it on
                // exit, even when an exception is thrown.
                using (new WaitCursor())
                {
                    String data = (String)e.Data.GetData(DataFormats.UnicodeText);
                    // Null or empty text inserts nothing, but the drop is still marked handled.
                    if (!string.IsNullOrEmpty(data))
                    {
                        _myViewModel.Model.handleText(data, 0);
                    }

                    e.Handled = true;
                }
            }
        }

        private void UserControl_DragOver(object sender, DragEventArgs e)
        {
            bool formatSupported = false;
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // The file list counts as supported if at least one file's extension maps to a
                // MIME type; every file is checked.
                foreach (String file in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    if (_myViewModel.DocumentEditorCommands.GetMimeTypeFromFileExtension(file) != null)
                    {
                        formatSupported = true;
                    }
                }
            }
            else if (e.Data.GetDataPresent(ISystemClipboard.DocxClipboardType))
            {
                //We use the default Ctrl = Copy logic.
                //Ctrl + Move won't work for us, and Move doesn't seem to work for moving in the sdoc.
                formatSupported = true;
            }
            else if (e.Data.GetDataPresent(DataFormats.UnicodeText))
            {
                formatSupported = true;
            }

            if (formatSupported)
            {
                //So we do whatever Ctrl dictates instead of just using Move
                if (e.KeyStates.HasFlag(DragDropKeyStates.ControlKey))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.Move;
                }
                Point mouse = e.GetPosition(this);
                // The view scrolls near its edges, then the unchanged point moves the view model's
                // drag caret.
                mouse = DoScrollOnMouseBorder(sender, mouse);
                _myViewModel.MouseDragCursor(mouse);

                // Dropping onto the selection being dragged is refused with None.
                if (_myViewModel.IsMouseTargetInsideSourceSelection())
                {
                    e.Effects = DragDropEffects.None;
                }

                //ensure that when the drop occurs, this view will get the focus and the cursor will be displayed
                FocusCursor(true);

                e.Handled = true;
                return;
            }
            // Unsupported data shows the no-drop effect and is marked handled, so no other handler
            // picks a different effect.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
        }

        /// <summary>
        /// Auto-scroll step: the top and left bands are 15 px with a 3 px inner band, and the
        /// bottom and right bands are 30 px with a 15 px inner band. The steps are 10 in the outer
        /// band and 20 in the inner one. Example: height 500 and Y 490 gives 490 &gt; 470, so +10
        /// (490 is not above 485); Y 2 gives -20. When both tests on one axis hold, as in a view
        /// under 45 px tall, the later bottom or right test wins. Both axes can scroll at once, and
        /// a sender that is not a FrameworkElement never scrolls. The point is returned unchanged.
        /// </summary>
        private Point DoScrollOnMouseBorder(object sender, Point mouse)
        {
            FrameworkElement ele = sender as FrameworkElement;
            if (ele == null) return mouse;
            Size size = ele.RenderSize;
            Point oldScroll = _myViewModel.Scroll;
            Nullable<Point> newScroll = null;
            int yAxis = 0, xAxis = 0;
            if (mouse.Y < 15)
            {
                yAxis = -10;
                if (mouse.Y < 3)
                {
                    yAxis = -20;
                }
            }
            if (mouse.Y > size.Height - 30)
            {
                yAxis = 10;
                if (mouse.Y > size.Height - 15)
                {
                    yAxis = 20;
                }
            }
            if (mouse.X < 15)
            {
                xAxis = -10;
                if (mouse.X < 3)
                {
                    xAxis = -20;
                }
            }
            if (mouse.X > size.Width - 30)
            {
                xAxis = 10;
                if (mouse.X > size.Width - 15)
                {
                    xAxis = 20;
                }
            }
            if (yAxis != 0 || xAxis != 0)
            {
                // The new scroll is the old view-model scroll plus the step on each axis.
                newScroll = new Point(oldScroll.X + xAxis, oldScroll.Y + yAxis);
                _myViewModel.Scroll = newScroll.Value;
            }

            return mouse;
        }
        #endregion

        #region Edit Text In ShapeEditor
        private void StartEditShapeTextHandler(object sender, MouseButtonEventArgs e)
        {
            // Handled reports whether text editing actually started.
            e.Handled = StartEditTextOfShapeAtHitPosition(e);
        }

        private void StopEditShapeTextHandler(object sender, MouseButtonEventArgs e)
        {
            StopEditShapeText();
            e.Handled = true;
        }

        private bool StartEditShapeOnDoubleClickHandler(object sender, MouseButtonEventArgs e)
        {
            // Acts only on the second click of a double click while not already editing, and only
            // inside the selected graphic's rectangle in view-model coordinates. The return value
            // is the event's Handled flag, so it is also true if an earlier handler had set it.
            if (e.ClickCount == 2 && IsEditingShapeText == false)
            {
                if (_myViewModel.SelectedGraphic.RectInWholeView.Contains(GetMousePositionForViewModel(e)))
                {
                    e.Handled = StartEditTextOfShapeAtHitPosition(e);
                }
            }

            return e.Handled;
        }

        /// <summary>
        /// One-shot handler: it releases capture and unsubscribes itself, so it runs once for each
        /// time it is attached.
        /// </summary>
        private void ShapeEditor_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement f = sender as FrameworkElement;
            f.ReleaseMouseCapture();
            f.MouseLeftButtonUp -= ShapeEditor_MouseLeftButtonUp;
            e.Handled = true;
        }

        /// <summary>
        /// The ranges depend on the declared order of the WPF Key enumeration, for example A to Z
        /// and D0 to D9 being contiguous; Multiply to Divide covers the numeric keypad operators.
        /// </summary>
        private bool IsTextKey(Key k)
        {
            return
                    (k == Key.Space) ||
                    ((k >= Key.A) && (k <= Key.Z)) ||
                    ((k >= Key.D0) && (k <= Key.D9)) ||
                    ((k >= Key.NumPad0) && (k <= Key.NumPad9)) ||
                    ((k >= Key.Multiply) && (k <= Key.Divide)) ||
                    ((k >= Key.OemSemicolon) && (k <= Key.OemTilde)) ||
                    ((k >= Key.OemOpenBrackets) && (k <= Key.OemBackslash));
        }

        /// <summary>
        /// When a graphic with editable text is selected, typed text starts editing with the caret
        /// at the end; the input is marked handled only if editing started.
        /// </summary>
        private void StartEditTextOnPreviewTextInputStart(object sender, TextCompositionEventArgs e)
        {
            if (!IsEditingShapeText && _myViewModel.SelectedGraphic.CanEditText)
            {
                e.Handled = StartEditTextOfShapeAtEnd();
            }
            return;
        }

        private void StartEditTextByKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsEditingShapeText && _myViewModel.SelectedGraphic.CanEditText)
            {
                // Reacts only on a press with no Alt, Control or Windows modifier; Shift is
                // allowed, so capitals and shifted symbols count.
                if (e.IsDown && ((Keyboard.Modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Windows)) == ModifierKeys.None))
                {
                    // ImeProcessed is included so an IME composition also starts editing. The key
                    // event is not marked handled, so the key still travels on to the new editor.
                    if (IsTextKey(e.Key) || e.Key == Key.Return || e.Key == Key.Enter || e.Key == Key.ImeProcessed)
                    {
                        StartEditTextOfShapeAtEnd();
                    }
                }
            }
            return;
        }

        private bool StartEditTextOfShapeAtEnd()
        {
            // The argument true is passed on; the caret then moves to the bottom of the web text
            // model if one exists. The result reflects only this start call.
            bool result = _myViewModel.StartEditTextOfShape(true);

            if (_myViewModel.SelectedGraphic.WebTextViewModel != null)
            {
                _myViewModel.SelectedGraphic.WebTextViewModel.MoveToBottomSync(false);
            }

            return result;
        }

        private bool StartEditTextOfShapeAtHitPosition(System.Windows.Input.TouchEventArgs e)
        {
            return StartEditTextOfShapeAtHitPosition(e.GetTouchPoint(this).Position);
        }

        private bool StartEditTextOfShapeAtHitPosition(MouseButtonEventArgs e)
        {
            return StartEditTextOfShapeAtHitPosition(GetMousePositionForViewModel(e));
        }

        private bool StartEditTextOfShapeAtHitPosition(Point hitPosition)
        {
            // Returns false when there is no view model.
            return _myViewModel?.StartEditTextOfShapeAtHitPosition(hitPosition) ?? false;
        }

        private void SubDocumentEditView_GotFocus(object sender, RoutedEventArgs e)
        {
            // When focus arrives while a graphic is selected but not in text editing, that graphic
            // edit is finished.
            if (_myViewModel.SelectedGraphic.HasSelectedGraphic && !_myViewModel.SelectedGraphic.IsEditingText)
            {
                _myViewModel.FinishEditGraphic(true, true);
            }
        }
        #endregion

        protected override bool CanShowContextMenu()
        {
            WordPagesViewModel wordPagesViewModel = _myViewModel as WordPagesViewModel;

            // The base rule comes first; the context menu is also allowed in header/footer editing
            // while a graphic is selected.
            return base.CanShowContextMenu() ||
                (wordPagesViewModel.IsEditingHeaderFooterMode && wordPagesViewModel.SelectedGraphic.HasSelectedGraphic);
        }

        /// <summary>
        /// Marks the event handled so the press goes no further.
        /// </summary>
        private void EatEventHandler(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TouchTextSelectionView_TextSelectionChanged(TextSelectionChangeArg arg)
        {
            _myViewModel?.TextSelectionChanged(arg);
        }

        private void Tapped(int tapCount, Point tapPosition)
        {
            if (tapCount > 1)
            {
                // The `== false` test also rejects a null SelectedGraphic, since the
                // null-conditional yields null.
                if (_myViewModel.SelectedGraphic?.IsEditingText == false)
                {
                    _myViewModel.StartEditTextOfShape(true);
                }
            }
        }

        /// <summary>
        /// Number of taps counted in the current multi-tap sequence.
        /// </summary>
        private int _tapCount = 0;
        /// <summary>
        /// Environment.TickCount value of the last tap.
        /// </summary>
        private int _tapPrevTime = 0;

        /// <summary>
        /// Example with a 500 ms double-click time: a tap long after the last sets the count to 1
        /// and is handled, but Tapped does nothing. A tap 300 ms later gives count 2, so text
        /// editing starts; a third quick tap gives 3 and calls Tapped again. Any other gesture
        /// resets the count to 0, so a quick tap after it only reaches 1, is not handled and does
        /// not call Tapped.
        /// </summary>
        private void ShapeEditorView_StylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
            Point gestureCenter = e.GetPosition(this);
            if (e.SystemGesture == SystemGesture.Tap)
            {
                int time = Environment.TickCount;
                if (time - _tapPrevTime < System.Windows.Forms.SystemInformation.DoubleClickTime)
                {
                    _tapCount ++;

                    if (_tapCount > 1)
                    {
                        Tapped(_tapCount, gestureCenter);
                        e.Handled = true;
                    }
                }
                else
                {
                    _tapCount = 1;
                    Tapped(_tapCount, gestureCenter);
                    e.Handled = true;
                }
                _tapPrevTime = time;
            }
            else
            {
                _tapCount = 0;
            }
        }

        private void TouchDownStartEditShapeTextHandler(object sender, TouchEventArgs e)
        {
            // Handled reports whether editing started at the touch point, which is taken relative
            // to this view.
            e.Handled = StartEditTextOfShapeAtHitPosition(e);
        }

        private void TouchDownStopEditShapeTextHandler(object sender, TouchEventArgs e)
        {
            StopEditShapeText();
            e.Handled = true;
        }

        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            //Disable boundary feedback because it clips our wordview and shows Win default gray background
            e.Handled = true;
        }

        private void IMECursor_Loaded(object sender, RoutedEventArgs e)
        {
            IMECursor ic = sender as IMECursor;

            //Enable input events for the view when the user has pressed a key.
            if (ic != null)
            {
                ic.Focus();
            }
        }

        private void ShapeEditorView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Forwards every preview left release to the view model with its position relative to
            // this view, before the shapes editor handles it.
            _myViewModel.OnMousePreviewBUp(e.GetPosition(this), System.Windows.Input.MouseButton.Left, sender);
        }

        /// <summary>
        /// A press inside a table selection, a table of contents or an autocorrect indicator never
        /// stops editing. Otherwise, while shape text is being edited, a press outside the text
        /// bounds stops it. The press point is taken relative to the sender and compared with
        /// bounds in whole-view coordinates.
        /// </summary>
        private void CheckForStopEditTextBeforeDrag(object sender, MouseButtonEventArgs e)
        {
            if ((e.OriginalSource as DependencyObject).FindParent<TableSelectionView>(false) != null)
            {
                return;
            }
            if ((e.OriginalSource as DependencyObject).FindParent<WordApp.Views.TableOfContentsView>(false) != null)
            {
                return;
            }
            if ((e.OriginalSource as DependencyObject).FindParent<AutoCorrectIndicatorView>(false) != null)
            {
                return;
            }

            Point EventPoint = e.GetPosition(sender as IInputElement);
            System.Windows.Rect TextRect = _myViewModel.SelectedGraphic.CalculateTextBoundsInWholeView();
            if (IsEditingShapeText && !TextRect.Contains(EventPoint))
            {
                StopEditShapeText();
            }
        }

        /// <summary>
        /// Read straight from the selected graphic on each access; nothing is cached.
        /// </summary>
        public bool IsEditingShapeText
        {
            get
            {
                return _myViewModel.SelectedGraphic.IsEditingText;
            }
        }

        public void StopEditShapeText()
        {
            _myViewModel.StopEditTextOfShape();
        }

		/// <summary>
		/// The editor that received the current left press; it is null between presses.
		/// </summary>
		private WordShapesEditor _mouseDownShapesEditor;
	}

	/// <summary>
	/// Adds the zoom type to the base presenter state.
	/// </summary>
	public class PagesViewModelState : BasePresenterViewModelState
	{
		public quarefen.wordbe.ZoomType _zoomType;
	}
}
