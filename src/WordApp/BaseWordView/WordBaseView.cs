/*
 * Hosts the document editing surface as a WPF user control that turns mouse, stylus, wheel and key
 * input into calls on the presenter view model taken from its data context. Every pointer position
 * passes through GetMousePositionForViewModel before OnMouseBDown, OnMouseBUp or OnMouseMove.
 * Stylus taps are counted into multi-tap sequences and replayed as left clicks. Mouse capture is
 * taken only through the CaptureMouseForClick flag, and a timed click-sequence-finished call is
 * cancelled by each new press. The same view serves border, table and caption commands, forwards
 * crop commands to a shape editor, rebuilds a shared context menu with spelling entries, and opens
 * sidebars that unhook themselves on close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using QuareFen.Wpf.Controls.MenuItems;
using MiraLor;
using MiraLor.Controls;
using MiraLor.Controls.Dialogs.AIAssistant;
using MiraLor.Dialogs;
using MiraLor.Input;
using MiraLor.MSConnect;
using MiraLor.Utils;
using MiraLor.Utils.Analytics;
using MiraLor.WPF.Controls.TouchSelection;
using quarefen.wordbe;
using Color = System.Windows.Media.Color;
using OfficeSuite;
using OfficeSuite.AIAssistant;
using OfficeSuite.AIAssistant.Implementation;
using OfficeSuite.AIAssistant.ViewModels;
using WordApp.Dialogs;
using WordApp.DocProperties;
using WordApp.PageView;
using WordApp.Sidebars.PageBorders;
using WordApp.WebView;

namespace WordApp.BaseWordView
{
    /// <summary>
    /// Derived views can supply MyItemsPanel and ViewportScrollViewer and override the virtual
    /// input and context menu members. Without an items panel, capture falls back to the view
    /// itself and no right-to-left point translation happens.
    /// </summary>
    public class WordBaseView : UserControl
    {
        /// <summary>
        /// This marker is compared by reference to find the spelling entries inserted into the
        /// shared context menu. Each opening can then remove exactly those entries and keep the
        /// menu's own items.
        /// </summary>
        private static readonly object SpellMenuTag = new object();

        /// <summary>
        /// The current presenter from the data context. It is null until a
        /// WordBasePresenterViewModel is assigned, and most public entry points check it before
        /// use.
        /// </summary>
        protected WordBasePresenterViewModel _myViewModel;
        private FrameworkElement _myItemsPanel;
        /// <summary>
        /// When this is set, OnManipulationDelta completes the running manipulation instead of only
        /// marking the delta handled.
        /// </summary>
        private bool _seenTapGesture;
        /// <summary>
        /// The number of taps in the current stylus sequence. It is 1 after a fresh tap, rises by
        /// one for each follow-up tap, and is 0 after any other system gesture.
        /// </summary>
        private int _tapGestureCount;
        /// <summary>
        /// The Environment.TickCount of the last tap, in milliseconds. The next tap is measured
        /// against it and the system double-click time.
        /// </summary>
        private int _tapGestureTimeStamp;
        /// <summary>
        /// The kind and position of the previous stylus gesture. A tap continues a sequence only
        /// when the previous gesture was also a tap at a nearby point.
        /// </summary>
        private SystemGesture _tapLastGesture;
        /// <summary>
        /// This point is also what a right tap reports, so it carries the position stored by the
        /// hold before it.
        /// </summary>
        private Point _tapLastPoint;
        /// <summary>
        /// A single tooltip reused for every hover. Its style comes from application resources in
        /// the constructor, and HandleTooltip reopens it only when its text changes.
        /// </summary>
        private ToolTip _tooltip = new ToolTip();
        /// <summary>
        /// Key presses and releases are fed to this switcher. It is reset whenever the view hides
        /// or loses keyboard focus, so key state gathered before does not carry over.
        /// </summary>
        private TextDirectionSwitcher TextDirectionSwitcher { get; } = new TextDirectionSwitcher();
        /// <summary>
        /// Cancels the pending click-sequence-finished call. It is non-null only while
        /// ScheduleClickSequenceFinished is waiting.
        /// </summary>
        private CancellationTokenSource _clickQueueCancel;
        /// <summary>
        /// The priority for deferred focus. Loaded priority runs after pending normal, data binding
        /// and render work, so the cursor element can be in the visual tree by then.
        /// </summary>
        private DispatcherPriority FocusCursorPriority { get; } = System.Windows.Threading.DispatcherPriority.Loaded;
        /// <summary>
        /// The backing field for AccentCommand, created on first use.
        /// </summary>
        private ICommand _accentCommand;

        /// <summary>
        /// Application.Current must be an MSAppBase, or the resource casts below throw. The tooltip
        /// style and keyboard input bindings are shared resources looked up by key.
        /// </summary>
        public WordBaseView()
        {
            DataContextChanged += WordBaseView_DataContextChanged;
            Loaded += WordBaseView_Loaded;
            PreviewKeyDown += WordBaseView_PreviewKeyDown;

            StylusSystemGesture += WordBaseView_StylusSystemGesture;

            _tooltip.Style = (Style)((MSAppBase)Application.Current).Resources["CommentsTooltip"];
            InputBindings.AddRange((InputBindingCollection)((MSAppBase)Application.Current).Resources["WordViewInputBindings"]);

            // Text direction tracking restarts whenever visibility changes or keyboard focus
            // leaves the view.
            IsVisibleChanged += (s, e) =>
            {
                TextDirectionSwitcher.Reset();
            };

            LostKeyboardFocus += (s, e) =>
            {
                TextDirectionSwitcher.Reset();
            };

            // Bring-into-view is always executable, and executing it scrolls this whole view into
            // view of its ancestors.
            var bringIntoViewCommandBinding = new CommandBinding(
                WordBasePresenterViewModel.BringIntoViewCommand,
                BringIntoViewExecuted,
                CanExecuteBringIntoView);

            // Each crop command is bound here but delegated to the shape editor under a selected
            // graphic. When no editor is found, CanExecute stays at its default of false and the
            // command is disabled.
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.Crop,
                Crop_Executed,
                Crop_CanExecute));
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.CropStart,
                CropStart_Executed,
                CropStart_CanExecute));
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.CropToFill,
                CropToFill_Executed,
                CropToFill_CanExecute));
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.CropToFit,
                CropToFit_Executed,
                CropToFit_CanExecute));
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.CropToShape,
                CropToShape_Executed,
                CropToShape_CanExecute));
            CommandBindings.Add(new CommandBinding(
                MiraLor.ResourceManagement.OfficeCommandsBase.CropAspectRatio,
                CropAspectRatio_Executed,
                CropAspectRatio_CanExecute));
            CommandBindings.Add(bringIntoViewCommandBinding);

            // Enabling manipulation makes manipulation events arrive here. The overrides below
            // mark them handled so they do not bubble to ancestors.
            IsManipulationEnabled = true;
        }

        /// <summary>
        /// Inserts the command parameter's text at the caret in the window's current input
        /// language. The command is enabled only while change commands are allowed.
        /// </summary>
        private ICommand AccentCommand => _accentCommand ??=
            new DelegateCommand(param =>
            {
                EditorView?.insertString((quarefen.wordbe.String)param.ToString(), WordWindow.CurrentInputLanguageCode);
            }, _ => CanExecuteChangeFunction(null));

        /// <summary>
        /// Gets the shape editor if a graphic is selected or ink mode is active
        /// </summary>
        protected WordShapesEditor GetWordShapeEditor()
        {
            // The visual-tree search runs only while a graphic is selected or ink mode is on.
            // Otherwise null comes back at once and the crop handlers do nothing.
            if ((_myViewModel?.IsGraphicSelected() ?? false) || (_myViewModel?.IsInInkMode ?? false))
            {
                return this.FindAnyChildByType(typeof(WordShapesEditor)) as WordShapesEditor;
            }

            return null;
        }

        private void Crop_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.Crop_CanExecute(sender, e);
        }

        private void Crop_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.Crop_Executed(sender, e);
        }

        private void CropStart_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropStart_CanExecute(sender, e);
        }

        private void CropStart_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropStart_Executed(sender, e);
        }

        private void CropToFill_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToFill_CanExecute(sender, e);
        }

        private void CropToFill_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToFill_Executed(sender, e);
        }

        private void CropToFit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToFit_CanExecute(sender, e);
        }

        private void CropToFit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToFit_Executed(sender, e);
        }

        private void CropToShape_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToShape_CanExecute(sender, e);
        }

        private void CropToShape_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropToShape_Executed(sender, e);
        }

        private void CropAspectRatio_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropAspectRatio_CanExecute(sender, e);
        }

        private void CropAspectRatio_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            GetWordShapeEditor()?.CropAspectRatio_Executed(sender, e);
        }

        /// <summary>
        /// Any key press clears SelectingByTouch, which ManipulateTapped sets on each tap.
        /// </summary>
        void WordBaseView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (_myViewModel?.TouchSelectionViewModel != null)
            {
                _myViewModel.TouchSelectionViewModel.SelectingByTouch = false;
            }
        }

        /// <summary>
        /// The context menu is built once the view has loaded, and never at design time.
        /// </summary>
        void WordBaseView_Loaded(object sender, RoutedEventArgs e)
        {
            if (!ApplicationUtils.IsDesignTime())
            {
                InitContextMenu(true);
            }
        }

        /// <summary>
        /// The squared distance is compared with 8100, so taps must be less than 90 units apart.
        /// Taps at (0,0) and (60,60) give 3600+3600=7200 and count as close. Taps at (0,0) and
        /// (90,0) give exactly 8100 and do not.
        /// </summary>
        private bool AreCloseForDoubleTap(Point tap1, Point tap2)
        {
            Vector diff = tap2 - tap1;
            double tapMove = diff.LengthSquared;

            if (tapMove < 8100d)
            {
                return true;
            }

            return false;
        }

        void WordBaseView_StylusSystemGesture(object sender, StylusSystemGestureEventArgs e)
        {
            DoStylusSystemGesture(e);
        }

        private void DoStylusSystemGesture(StylusSystemGestureEventArgs e)
        {
            // The position is relative to this view. Taps convert it later in ManipulateTapped,
            // while a right tap uses the stored point as it is.
            Point pt = e.GetPosition(this);
            switch (e.SystemGesture)
            {
                case SystemGesture.Tap:
                    {
                        // A tap continues the sequence only if the previous gesture was a tap, the
                        // points are close, and less than the double-click time has passed. With a
                        // 500 ms double-click time, taps 300 ms apart give counts 1 then 2, and a
                        // third tap 600 ms later restarts at 1.
                        int curTime = Environment.TickCount;
                        int timeDelta = curTime - _tapGestureTimeStamp;

                        if (_tapLastGesture == e.SystemGesture &&
                            AreCloseForDoubleTap(_tapLastPoint, pt) &&
                            timeDelta < System.Windows.Forms.SystemInformation.DoubleClickTime)
                        {
                            // A continuing tap is replayed with the raised count, for example 2
                            // for a double tap. The first tap of a sequence is replayed in the
                            // else branch.
                            ++_tapGestureCount;

                            if (_tapGestureCount > 1)
                            {
                                ManipulateTapped(_tapGestureCount, pt);
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            _tapGestureCount = 1;

                            ManipulateTapped(_tapGestureCount, pt);
                            e.Handled = true;
                        }

                        // The time and point are stored on every tap, so each tap is measured
                        // against the one just before it, not against the first tap of the
                        // sequence.
                        _tapGestureTimeStamp = curTime;
                        _tapLastGesture = e.SystemGesture;
                        _tapLastPoint = pt;
                    }
                    break;

                // A hold records its point and a count of 1 and captures the stylus. The right tap
                // that follows then reports that point and releases the capture.
                case SystemGesture.HoldEnter:
                    {
                        _tapGestureCount = 1;
                        _tapLastPoint = pt;

                        e.StylusDevice.Capture(this);
                    }
                    break;

                // The right-button down and up are sent back to back, so one right tap acts as a
                // complete right click at the held point.
                case SystemGesture.RightTap:
                    {
                        _myViewModel.OnMouseRBDown(_tapLastPoint, _tapGestureCount);
                        _myViewModel.OnMouseRBUp(_tapLastPoint, this);
                        e.StylusDevice.Capture(null);
                    }
                    break;
                // Any other gesture ends the tap sequence. The count drops to 0 and the stored
                // gesture is no longer a tap, so the next tap starts again at 1.
                default:
                    _tapGestureCount = 0;
                    _tapLastGesture = e.SystemGesture;
                    break;
            }
        }

        /// <summary>
        /// Maps a point in view coordinates to the view model's coordinates. In right-to-left
        /// layout with an items panel, the point is first translated into the panel. Then the
        /// padding is removed, so (100,50) with left padding 10 and top padding 5 becomes (90,45).
        /// </summary>
        protected virtual Point GetMousePositionForViewModel(Point pt)
        {
            Point res = pt;
            if (FlowDirection == FlowDirection.RightToLeft && MyItemsPanel != null)
            {
                res = TranslatePoint(res, MyItemsPanel);
            }

            res.Offset(-Padding.Left, -Padding.Top);
            return res;
        }

        /// <summary>
        /// Replays a stylus tap as a left press and release that carry the tap count. Nothing
        /// happens while the document allows no command at all.
        /// </summary>
        protected virtual void ManipulateTapped(int tapCount, Point tapPosition)
        {
            if (!CanExecuteAnyFunction(null))
            {
                return;
            }

            if (_myViewModel != null)
            {
                // ConvertedFromStylus stays true through both calls and is cleared only at
                // ApplicationIdle. Work triggered by this tap therefore still sees the flag, until
                // a real mouse event clears it sooner.
                _myViewModel.MouseStatus.ConvertedFromStylus = true;
                tapPosition = GetMousePositionForViewModel(tapPosition);
                _myViewModel.OnMouseBDown(tapPosition, MouseButton.Left, tapCount);
                _myViewModel.OnMouseBUp(tapPosition, MouseButton.Left, tapCount);

                Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    _myViewModel.MouseStatus.ConvertedFromStylus = false;
                }));

                // After the tap, keyboard focus moves to the cursor when the view model wants
                // focus in its text.
                if (_myViewModel.ShouldFocusInText)
                {
                    FocusCursor();
                }

                // Every replayed tap turns on touch selection. Only a single tap opens the touch
                // keyboard.
                if (tapCount > 0)
                {
                    _myViewModel.TouchSelectionViewModel.SelectingByTouch = true;
                }
                if (tapCount == 1)
                {
                    TouchKeyboard.OpenWindows8TouchKeyboard();
                }
            }
        }

        /// <summary>
        /// Marking the start handled keeps the manipulation from bubbling to ancestors.
        /// </summary>
        protected override void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Every delta is marked handled. When _seenTapGesture is set, the manipulation is also
        /// completed, so no further deltas or inertia follow.
        /// </summary>
        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            if (_seenTapGesture)
            {
                e.Handled = true;
                e.Complete();
            }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Lets the view model's command policy attach its command bindings to this view. It runs
        /// for each new view model after the old one's bindings are cleared.
        /// </summary>
        private void BindCommands()
        {
            _myViewModel.CommandsPolicy.BindCommands(_myViewModel, this);
        }

        /// <summary>
        /// The parameter is ignored, and the view model's command runs with null.
        /// </summary>
        public void ShowTableGridLines(object obj)
        {
            _myViewModel?.ShowTableGridLinesCommand.Execute(null);
        }

        /// <summary>
        /// Moves every subscription from the old view model to the new one. Bindings are cleared
        /// and handlers removed before the field is replaced, so the old view model no longer calls
        /// into this view.
        /// </summary>
        private void WordBaseView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_myViewModel != null)
            {
                _myViewModel.CommandsPolicy.ClearBindings();
                _myViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                _myViewModel.DocumentViewModel.PropertyChanged -= DocumentViewModel_PropertyChanged;
                _myViewModel.DocumentViewModel.TasksChanged -= DocumentViewModel_TasksChanged;
                if (_myViewModel.CursorViewModel != null)
                {
                    _myViewModel.CursorViewModel.RequestFocusEvent -= CursorViewModel_RequestFocus;
                }
            }

            // A data context that is not a WordBasePresenterViewModel leaves the view unbound,
            // with no handlers attached.
            _myViewModel = e.NewValue as WordBasePresenterViewModel;

            if (_myViewModel != null)
            {
                // The view model is told which view shows it before commands are bound and focus
                // is requested.
                _myViewModel.ActiveView = this;
                _myViewModel.PropertyChanged += ViewModel_PropertyChanged;
                _myViewModel.DocumentViewModel.PropertyChanged += DocumentViewModel_PropertyChanged;
                _myViewModel.DocumentViewModel.TasksChanged += DocumentViewModel_TasksChanged;
                if (_myViewModel.CursorViewModel != null)
                {
                    _myViewModel.CursorViewModel.RequestFocusEvent += CursorViewModel_RequestFocus;
                }

                BindCommands();

                // Focus is tried now and again at FocusCursorPriority. The deferred try can find a
                // cursor element that only appears after the pending work runs.
                FocusCursor();
                Dispatcher.BeginInvoke(FocusCursorPriority, new Action(() =>
                    {
                        FocusCursor();
                    }));
            }

            // This is set even when the value is null, so the switcher drops the old document when
            // the view is unbound.
            TextDirectionSwitcher.WordDocumentViewModel = _myViewModel?.DocumentViewModel;
        }

        /// <summary>
        /// The scroll viewer that shows the view model's viewport: it follows the view model's
        /// Scroll. Null in a view that does not scroll.
        /// </summary>
        protected ScrollViewer ViewportScrollViewer { get; set; }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Page navigation and the caret kept in sight move Scroll (and the engine's viewport);
            // the screen follows on the UI thread, as the engine may report from a task. The
            // Scroll read then is the latest, so a scroll by the user in between is not undone.
            if (e.PropertyName == "Scroll" && ViewportScrollViewer != null && sender is WordBasePresenterViewModel viewModel)
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ViewportScrollViewer.ScrollToHorizontalOffset(viewModel.Scroll.X);
                    ViewportScrollViewer.ScrollToVerticalOffset(viewModel.Scroll.Y);
                }));
            }
        }

        /// <summary>
        /// Shows the app-starting cursor while the document has a change task and removes the
        /// override once none is running. Mouse.OverrideCursor applies to the whole application.
        /// </summary>
        private void DocumentViewModel_TasksChanged()
        {
            if (_myViewModel.DocumentViewModel.HasChangeTask)
            {
                Mouse.OverrideCursor = Cursors.AppStarting;
            }
            else
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Focus requests from the cursor view model are ignored while a graphic is selected.
        /// Otherwise focus moves to the cursor and, if asked, the selection is scrolled into view.
        /// </summary>
        private void CursorViewModel_RequestFocus(bool makeCursorVisible)
        {
            if (!IsGraphicSelected())
            {
                FocusCursor();

                if (makeCursorVisible)
                {
                    MakeCursorVisible();
                }
            }
        }

        /// <summary>
        /// Reacts to document-level property changes by name, and ignores any other name.
        /// </summary>
        private void DocumentViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ActiveViewModel":
                    {
                        // The check is repeated inside the deferred action because the active view
                        // or the graphic selection may change before it runs. A context menu is
                        // created there only if this view has none yet.
                        if (IsActiveDocument())
                        {
                            Dispatcher.BeginInvoke(FocusCursorPriority, new Action(() =>
                            {
                                if (IsActiveDocument() && !IsGraphicSelected())
                                {
                                    FocusCursor();
                                    MakeCursorVisible();
                                }

                                if (ContextPopupService.GetContextMenu(this) == null)
                                {
                                    InitContextMenu(true);
                                }
                            }));
                        }

                        break;
                    }

                case "ActiveEditingViewModel":
                    // A change of editing view model lets the page borders view model, if there is
                    // one, update its enabled state.
                    _myViewModel?.DocumentViewModel?.MainTextViewModel?.PageBordersVM?.NotifyEnabled();
                    break;

                case "EditFunctionsEnabled":
                    // A change in edit permission updates the read-only state of the cursor and
                    // the shape editor at once.
                    UpdateInputReadonlyState(CanExecuteChangeFunction(null));
                    break;

                case "MainTextViewModel":
                    {
                        // Switching the main text to the web view model closes the page borders
                        // sidebar, which CanOpenPageBordersSidebar allows only in page view.
                        if (_myViewModel?.DocumentViewModel?.MainTextViewModel is WordWebViewModel)
                        {
                            CloseSideBar("PageBordersSideBar");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Active means three things hold at once: there is a view model, it is the document's
        /// active view model, and it wants focus in its text.
        /// </summary>
        private bool IsActiveDocument()
        {
            return _myViewModel != null
                && _myViewModel.DocumentViewModel.ActiveViewModel == _myViewModel
                && _myViewModel.ShouldFocusInText;
        }

        private bool IsGraphicSelected()
        {
            return _myViewModel != null ? _myViewModel.IsGraphicSelected() : false;
        }

        /// <summary>
        /// Bit flags let one value name several paragraph borders. Outside is 1|2|4|8 = 15, Inside
        /// is 16|32 = 48 and All is 63, and SetParagraphBorders tests each bit with HasFlag.
        /// </summary>
        private enum ParagraphBorderType
        {
            Top = 1 << 0,
            Bottom = 1 << 1,
            Left = 1 << 2,
            Right = 1 << 3,
            Between = 1 << 4,
            Bar = 1 << 5,
            Outside = Top | Bottom | Left | Right,
            Inside = Between | Bar,
            All = Outside | Inside
        }

        /// <summary>
        /// Builds a border of the given style and applies it to the table through
        /// applyBorderTransaction. It goes ahead only when the document's track-changes warning
        /// check returns true.
        /// </summary>
        private void SetTableBorders(quarefen.wordbe.BorderStyle style, TableBorderType tableBorderType)
        {
            if (_myViewModel?.DocumentViewModel?.WarningNoTrackChangesForTables() == true)
            {
                BorderOptionalProperty border = new BorderOptionalProperty();
                quarefen.wordbe.Border toApply = new quarefen.wordbe.Border();
                toApply.setStyle(style);
                border.setValue(toApply);
                applyBorderTransaction(border, (int)tableBorderType, false);
            }
        }

        /// <summary>
        /// Writes the same border into each flagged side of the current paragraph properties
        /// editor, then awaits a single apply. For example, Outside sets top, bottom, left and
        /// right, and leaves between and bar as they were. It does nothing without current
        /// paragraph properties.
        /// </summary>
        private async void SetParagraphBorders(quarefen.wordbe.BorderStyle style, ParagraphBorderType borderType)
        {
            if (_myViewModel != null && _myViewModel.CurrentParagraphProperties != null)
            {
                quarefen.wordbe.Border border = new quarefen.wordbe.Border();
                border.setStyle(style);

                if (borderType.HasFlag(ParagraphBorderType.Top))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.topBorder.setValue(border);
                }

                if (borderType.HasFlag(ParagraphBorderType.Bottom))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.bottomBorder.setValue(border);
                }

                if (borderType.HasFlag(ParagraphBorderType.Left))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.leftBorder.setValue(border);
                }

                if (borderType.HasFlag(ParagraphBorderType.Right))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.rightBorder.setValue(border);
                }

                if (borderType.HasFlag(ParagraphBorderType.Between))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.betweenBorder.setValue(border);
                }

                if (borderType.HasFlag(ParagraphBorderType.Bar))
                {
                    _myViewModel.CurrentParagraphProperties.ParagraphPropertiesEditor.barBorder.setValue(border);
                }

                await _myViewModel.CurrentParagraphProperties.ApplyParagraphPropertiesTask();
            }
        }

        /// <summary>
        /// Table borders apply to a cell selection, or to the table at the caret when nothing is
        /// selected. Any other case gets paragraph borders.
        /// </summary>
        private bool ShouldApplyTableBorder()
        {
            return (_myViewModel?.HasSelection == true && _myViewModel?.IsCellSelection == true) ||
                   (_myViewModel?.HasSelection == false && IsTableSelected());
        }

        /// <summary>
        /// Each public border command passes both the table form and the paragraph form of its
        /// target, and ShouldApplyTableBorder picks one of them.
        /// </summary>
        private void SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle style, TableBorderType tableBorderType, ParagraphBorderType paragraphBorder)
        {
            if (ShouldApplyTableBorder())
            {
                SetTableBorders(style, tableBorderType);
                return;
            }

            SetParagraphBorders(style, paragraphBorder);
        }

        public void ShowWordCountDialog()
        {
            if (_myViewModel != null)
            {
                // Statistics are collected once before the dialog opens, so the dialog shows the
                // document as it was at that moment.
                DocumentStatisticCollector statistics = _myViewModel.Model.getDocumentStatistics();

                WordCountDialog dialog = new WordCountDialog
                {
                    Statistics = statistics
                };

                dialog.ShowDialog();
            }
        }

        public void GoToTopCommand()
        {
            _myViewModel?.MoveToTop(false);
        }

        public void GoToBottomCommand()
        {
            _myViewModel?.MoveToBottom(false);
        }

        public void ShowRevealFormattingDialog()
        {
            _myViewModel?.ShowRevealFormattingDialog();
        }

        /// <summary>
        /// NONE with All removes every border. For paragraphs, all six sides become NONE. For
        /// tables, applyBorderTransaction sends the negated type.
        /// </summary>
        public void ClearBorders()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.NONE, TableBorderType.BorderInsideOutsideDiagonal, ParagraphBorderType.All);
        }

        public void SetOutsideBorders()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderOutside, ParagraphBorderType.Outside);
        }

        public void SetInsideBorders()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderInside, ParagraphBorderType.Inside);
        }

        public void SetTopBorder()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderTop, ParagraphBorderType.Top);
        }

        public void SetBottomBorder()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderBottom, ParagraphBorderType.Bottom);
        }

        public void SetLeftBorder()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderLeft, ParagraphBorderType.Left);
        }

        public void SetRightBorder()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderRight, ParagraphBorderType.Right);
        }

        public void SetAllBorders()
        {
            SetTableOrParagraphBorders(quarefen.wordbe.BorderStyle.SINGLE, TableBorderType.BorderAll, ParagraphBorderType.All);
        }

        /// <summary>
        /// Opens the borders and shading dialog on the selected table's border editor. Its result
        /// is applied only when the dialog returns true.
        /// </summary>
        public void ShowTableBordersDialog()
        {
            if (_myViewModel != null)
            {
                TableBorderAndShadingDialog tableBordersDialog = new TableBorderAndShadingDialog();
                TableBordersAndShadingViewModel vm = new TableBordersAndShadingViewModel(_myViewModel.Model.getEditorView().getSelectedTableBorderEditor(), _myViewModel.DocumentViewModel.WordDocumentThemeViewModel);
                tableBordersDialog.DataContext = vm;
                bool? result = tableBordersDialog.ShowDialog();
                if (result == true)
                {
                    // Shading is written only if the user changed it. No color stores an empty
                    // EditColor, and a theme color item stores its theme color. Any other color is
                    // written as #AARRGGBB, so opaque red (A=255, R=255, G=0, B=0) becomes
                    // #FFFF0000.
                    if (vm.ShadeColorDidChange)
                    {
                        if (vm.ShadeColor == ColorPropertyViewModel.NoColor)
                        {
                            vm.Borders.shadeColor2.setValue(new EditColor());
                        }
                        else if (vm.ShadeColorItem is WordColorItem)
                        {
                            vm.Borders.shadeColor2.setValue((vm.ShadeColorItem as WordColorItem).ThemeColor);
                        }
                        else
                        {
                            Color shadeColor = vm.ShadeColor;
                            string stringToAssignTo = $"#{shadeColor.A:X2}{shadeColor.R:X2}{shadeColor.G:X2}{shadeColor.B:X2}";

                            vm.Borders.shadeColor2.setValue(new EditColor(stringToAssignTo));
                        }
                    }

                    // The borders object from the dialog is applied whether or not the shading
                    // changed.
                    _myViewModel.Model.getEditorView().applyTableBorders(vm.Borders);
                }
            }
        }

        /// <summary>
        /// The dialog limits rows and columns to the editor's split maximums and checks the row
        /// count against the editor's required divisor.
        /// </summary>
        public void ShowSplitCellDialog()
        {
            if (_myViewModel != null)
            {
                var editor = _myViewModel.Model.getEditorView();

                InsertTableControlViewModel vm = new InsertTableControlViewModel()
                {
                    MaxColumns = editor.getMaxSplitColumns(),
                    MaxRows = editor.getMaxSplitRows(),
                    NumRowsValidator = (rows) =>
                    {
                        // A positive divisor requires the row count to divide it evenly. With 6, a
                        // row count of 3 passes, while 4 gives 6 % 4 = 2 and the localized error.
                        // A divisor of 0 or less turns the check off, and null means the value is
                        // valid.
                        var divident = editor.getSplitRowsRequiredDivident();
                        if (divident > 0 && divident % rows > 0)
                        {
                            return string.Format(OfficeSuite.Localization.LocalizersRegistry.Localize("SplitCellRowsDivisorError"), divident);
                        }

                        return null;
                    }
                };

                InsertTableDialog tableSplitDialog = new InsertTableDialog()
                {
                    Title = OfficeSuite.Localization.LocalizersRegistry.Localize("SplitCell"),
                    DataContext = vm
                };

                bool? result = tableSplitDialog.ShowDialog();

                if (result == true)
                {
                    // The split runs through the document editor commands only after the dialog is
                    // accepted.
                    _myViewModel.DocumentEditorCommands.TableSplitCellCommand(vm.NumberRows, vm.NumberColumns);
                }
            }
        }

        /// <summary>
        /// Caption properties edited in the dialog are applied only when it returns true.
        /// </summary>
        public void ShowInsertCaptionDialog()
        {
            if (_myViewModel != null)
            {
                InsertCaptionDialog captionDialog = new InsertCaptionDialog();
                CaptionPropertiesViewModel vm = new CaptionPropertiesViewModel(_myViewModel);
                captionDialog.DataContext = vm;
                bool? result = captionDialog.ShowDialog();
                if (result == true)
                {
                    vm.Apply();
                }
            }
        }

        /// <summary>
        /// Applies a changed border property of the given type. A NONE or zero style removes the
        /// border by passing the negated type, so 5 becomes -5. Any other style applies the value.
        /// When the property is unchanged, it does nothing and returns false.
        /// </summary>
        private bool applyBorderTransaction(quarefen.wordbe.BorderOptionalProperty border, int type, bool continuous)
        {
            if (border.isChanged())
            {
                quarefen.wordbe.Border value = border.value();

                if (value.getStyle() == quarefen.wordbe.BorderStyle.NONE || (int)value.getStyle() == 0)
                {
                    _myViewModel.Model.getEditorView().applyBorderTransaction(-type, continuous);
                }
                else
                {
                    _myViewModel.Model.getEditorView().applyBorderTransaction(type, value, continuous);
                }
                return true;
            }
            return false;
        }

        public bool IsTableSelected()
        {
            return _myViewModel?.IsTableSelected() ?? false;
        }

        /// <summary>
        /// True when a table is selected, or when this view's model is the document's pages view
        /// model.
        /// </summary>
        public bool IsInPageMainTextOrTableSelected()
        {
            return IsTableSelected() || (_myViewModel != null && _myViewModel.DocumentViewModel?.PagesViewModel == _myViewModel);
        }

        public bool IsOutsideTable()
        {
            return !IsTableSelected();
        }

        /// <summary>
        /// The parameter is ignored, and the result is false without a view model.
        /// </summary>
        public bool IsStandardSelection(object a) { return _myViewModel?.IsStandardSelection() ?? false; }

        /// <summary>
        /// Set Keyboard.Focus to document cursor
        /// </summary>
        /// <param name="focusWindowIfCursorIsNotPresent">
        /// If cursor is not present and propused is true then move focus to Window
        /// </param>
        public void FocusCursor(bool focusWindowIfCursorIsNotPresent = true)
        {
            // The cursor's read-only flag is refreshed before focusing, so typing is blocked when
            // change commands are not allowed. Focus does not move in print preview or without a
            // view model.
            IMECursor cursor = GetCursorView();
            if (cursor != null)
            {
                cursor.IsReadonly = !CanExecuteChangeFunction(null);
                if (_myViewModel?.InPrintPreviewMode == false)
                {
                    cursor.Focus();
                }
            }
            else if (focusWindowIfCursorIsNotPresent)
            {
                // Without a cursor element, the main window keeps focus for the main text cursor.
                // A main window of any other type is left alone.
                WordWindow window = Application.Current?.MainWindow as WordWindow;
                if (window != null)
                {
                    window.KeepFocusForMainTextCursor();
                }
            }
        }

        /// <summary>
        /// Turns the input method on the shape editor on or off to match edit permission. Without a
        /// shape editor, nothing changes.
        /// </summary>
        protected void UpdateShapeEditorReadonlyState(bool editFunctionEnabled)
        {
            WordShapesEditor editor = GetWordShapeEditor();
            if (editor != null)
            {
                InputMethod.SetIsInputMethodEnabled(editor, editFunctionEnabled);
            }
        }

        protected void UpdateInputReadonlyState(bool editFunctionEnabled)
        {
            IMECursor cursor = GetCursorView();
            if (cursor != null)
            {
                cursor.IsReadonly = !editFunctionEnabled;
            }

            UpdateShapeEditorReadonlyState(editFunctionEnabled);
        }

        /// <summary>
        /// True only when a view model and a document exist and the document allows any command.
        /// The input handlers return early otherwise. The event argument is unused.
        /// </summary>
        protected bool CanExecuteAnyFunction(RoutedEventArgs e)
        {
            return _myViewModel != null &&
                _myViewModel.DocumentViewModel != null &&
                _myViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.AnyCommand);
        }

        /// <summary>
        /// Works like CanExecuteAnyFunction, but for change commands. When the result is true and
        /// an event is given, the event is also marked handled.
        /// </summary>
        protected bool CanExecuteChangeFunction(RoutedEventArgs e)
        {
            var structure = _myViewModel ?? null;
            var documentViewModel = structure != null ? structure.DocumentViewModel ?? null : null;
            if (documentViewModel != null && documentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand))
            {
                if (e != null)
                {
                    e.Handled = true;
                }

                return true;
            }
            return false;
        }

        public void MakeCursorVisible()
        {
            _myViewModel?.MakeSelectionVisible(false);
        }

        /// <summary>
        /// Gets the cursor view of the document
        /// </summary>
        public IMECursor GetCursorView()
        {
            // The visual-tree search runs only when a cursor view model exists. Any exception
            // during the search is swallowed and gives null, the same as finding no cursor.
            try
            {
                if (_myViewModel != null && _myViewModel.CursorViewModel != null)
                {
                    return this.FindChildByType(typeof(IMECursor)) as IMECursor;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// The checks run in order. If no command is allowed, or freehand drawing is active, the
        /// event passes untouched. A shape drag or resize swallows it. Ctrl turns it into zooming
        /// at the mouse point, and plain wheel turns are left to the scroll viewers.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            if (!CanExecuteAnyFunction(e))
            {
                return;
            }

            if (_myViewModel.FreeHandDrawing.Active)
            {
                return;
            }

            if (_myViewModel.SelectedGraphic.IsShapeDragResize)
            {
                e.Handled = true;
                return;
            }

            // Only Ctrl on its own zooms. Ctrl+Shift does not equal Control, so it passes through.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (_myViewModel != null)
                {
                    Point mousePoint = e.GetPosition(this);

                    // There is one zoom step per 120 units of delta, stopping at the zoom limits.
                    // A delta of 240 gives two zoom-ins and -120 gives one zoom-out. A delta of 60
                    // truncates to 0 steps, so the event is swallowed without zooming.
                    int steps = e.Delta / 120;
                    for (; steps > 0 && _myViewModel.canZoomIn(); steps--)
                    {
                        _myViewModel.zoomIn(mousePoint);
                    }

                    for (; steps < 0 && _myViewModel.canZoomOut(); steps++)
                    {
                        _myViewModel?.zoomOut(mousePoint);
                    }
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when a click sequence finished. During a click sequence, all click events
        /// from our controls are 'final'. Most notably, if we called CommitEditChanges from
        /// Single-click that would lead to deselection when using Ctrl-Select.
        /// </summary>
        protected virtual void MouseClickSequenceFinished()
        {
            // Runs only for the active document. Afterwards the caret is scrolled into view,
            // except in ink mode.
            if (IsActiveDocument())
            {
                _myViewModel.OnMouseClickSequenceFinished();

                if (!_myViewModel.IsInInkMode)
                {
                    MakeCursorVisible();
                }
            }
        }

        /// <summary>
        /// After a button release, waits for the system double-click time and then calls
        /// MouseClickSequenceFinished. If a new press cancels the wait, the delay throws, the empty
        /// catch absorbs it, and the callback is skipped.
        /// </summary>
        private async void ScheduleClickSequenceFinished()
        {
            _clickQueueCancel = new CancellationTokenSource();
            try
            {
                await Task.Delay(System.Windows.Forms.SystemInformation.DoubleClickTime, _clickQueueCancel.Token);
                MouseClickSequenceFinished();
            }
            catch
            {
            }

            _clickQueueCancel = null;
        }

        /// <summary>
        /// Called at every press. In a double click, the first release's wait is cancelled, so only
        /// the last release finishes the sequence.
        /// </summary>
        private void CancelClickSequenceFinished()
        {
            _clickQueueCancel?.Cancel();
            _clickQueueCancel = null;
        }

        /// <summary>
        /// Acts only when this view held a click capture, and then clears both flags and tells the
        /// view model. _captureMouse is cleared first, so the property setter finds no change left
        /// to apply.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            if (_captureMouse || CaptureMouseForClick)
            {
                _captureMouse = false;
                CaptureMouseForClick = false;

                _myViewModel?.OnLostMouseCapture(e);
            }
        }

        protected virtual Point GetMousePositionForViewModel(MouseEventArgs e)
        {
            Point pt = e.GetPosition(this);
            return GetMousePositionForViewModel(pt);
        }

        /// <summary>
        /// Mouse events promoted from stylus input are swallowed here, because stylus taps reach
        /// the view model through the system gesture handler.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (IsConvertedFromTouchEvent(e))
            {
                e.Handled = true;
                return;
            }

            if (!CanExecuteAnyFunction(e)) { return; }

            // A new press cancels any pending sequence-finished call before the view model sees
            // the press.
            CancelClickSequenceFinished();
            base.OnMouseLeftButtonDown(e);
            int count = MSWindow.GetClickCountForElement(this, e);
            Point curPoint = GetMousePositionForViewModel(e);
            _myViewModel?.OnMouseBDown(curPoint, MouseButton.Left, count);
            // Only single clicks take capture or hand off to the table border resizer. Double and
            // triple clicks go to the view model and are marked handled.
            if (count < 2)
            {
                // When the selected table border's view is visible, the press is raised again on
                // it at Input priority after this routing ends. Handled is reset so the border
                // view processes it.
                var tableResizeView = this.FindChildByDataContext(_myViewModel.SelectedTableBorder);
                if (tableResizeView != null && tableResizeView.IsVisible)
                {
                    e.Handled = true;
                    Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(() =>
                    {
                        e.Handled = false;
                        tableResizeView.RaiseEvent(e);
                    }));
                }
                else if (_myViewModel?.IsInInkMode == false)
                {
                    // Setting the flag captures the items panel or the view, so drags and the
                    // release still arrive when the pointer leaves. In ink mode no capture is
                    // taken.
                    CaptureMouseForClick = true;
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Every key press reaches the text direction switcher. OnKeyUp gives it the release
            // together with the modifiers and a way to query other keys.
            TextDirectionSwitcher.OnPreviewKeyDown(e.Key);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Any key press ends freehand drawing.
            if (_myViewModel != null && _myViewModel.FreeHandDrawing.Active)
            {
                _myViewModel.FreeHandDrawing.FinishFreeHandDrawing(true);
            }

            CheckForMouseChange(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            CheckForMouseChange(e);

            TextDirectionSwitcher.OnKeyUp(e.Key, e.KeyboardDevice.Modifiers, e.KeyboardDevice.IsKeyDown);
        }

        /// <summary>
        /// Key events carry no pointer position, so the position is read from the primary mouse
        /// device through a synthetic event.
        /// </summary>
        void CheckForMouseChange(KeyEventArgs e)
        {
            //here we should see if Ctrl was pressed or released because the cursor
            //should be updated in that situation
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                Point pt = GetMousePositionForViewModel(new MouseEventArgs(Mouse.PrimaryDevice, 0));
                _myViewModel?.OnMouseMove(pt, this);
            }
        }

        /// <summary>
        /// A real mouse move clears ConvertedFromStylus. The move is then reported to the view
        /// model, the tooltip is updated, and the event is always marked handled.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!CanExecuteAnyFunction(e))
            {
                return;
            }

            base.OnMouseMove(e);
            if (_myViewModel != null)
            {
                _myViewModel.MouseStatus.ConvertedFromStylus = false;
            }

            Point pt = GetMousePositionForViewModel(e);
            _myViewModel?.OnMouseMove(pt, this);

            HandleTooltip(e);

            e.Handled = true;
        }

        void HandleTooltip(MouseEventArgs e)
        {
            if (_tooltip != null)
            {
                // The tooltip closes while any button is held, when there is no view model or no
                // text, or while the context menu is visible.
                if (e.LeftButton != MouseButtonState.Released || e.MiddleButton != MouseButtonState.Released || e.RightButton != MouseButtonState.Released
                    || e.XButton1 != MouseButtonState.Released || e.XButton2 != MouseButtonState.Released
                    || _myViewModel == null || string.IsNullOrEmpty(_myViewModel.TooltipText) || ContextPopupService.IsContextMenuVisible)
                {
                    _tooltip.IsOpen = false;
                    return;
                }

                // The tooltip is reopened only when it is closed or its text changed, so repeated
                // moves over the same target do not reposition it. It is placed above the view
                // model's tooltip rectangle.
                if (!_tooltip.IsOpen || !_myViewModel.TooltipText.Equals(_tooltip.Content))
                {
                    _tooltip.Content = _myViewModel.TooltipText;
                    _tooltip.PlacementTarget = this;
                    _tooltip.Placement = PlacementMode.Top;
                    _tooltip.PlacementRectangle = _myViewModel.TooltipRect;
                    _tooltip.IsOpen = true;
                    return;
                }
            }
        }

        /// <summary>
        /// A non-null stylus device means the mouse event was promoted from stylus or touch input.
        /// </summary>
        private bool IsConvertedFromTouchEvent(MouseButtonEventArgs e)
        {
            return e.StylusDevice != null;
        }

        private bool IsConvertedFromTouchEvent(MouseEventArgs e)
        {
            return e.StylusDevice != null;
        }

        /// <summary>
        /// Promoted releases are ignored. Capture is released before the permission check, so it
        /// does not outlast the click.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (IsConvertedFromTouchEvent(e))
            {
                return;
            }

            CaptureMouseForClick = false;

            if (!CanExecuteAnyFunction(e))
            {
                return;
            }

            // The sequence-finished wait starts at every release and is cancelled by the next
            // press.
            ScheduleClickSequenceFinished();

            base.OnMouseLeftButtonUp(e);

            if (_myViewModel != null)
            {
                _myViewModel.MouseStatus.ConvertedFromStylus = false;
            }

            Point curPoint = GetMousePositionForViewModel(e);
            // The view model's return value decides whether the release counts as handled.
            e.Handled = _myViewModel != null && _myViewModel.OnMouseBUp(curPoint, e.ChangedButton, this);

            HandleTooltip(e);

            if (_myViewModel?.ShouldFocusInText == true)
            {
                FocusCursor();
            }
        }

        /// <summary>
        /// A right press always captures, whatever its click count, and cancels any pending
        /// sequence-finished call.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (!CanExecuteAnyFunction(e)) { return; }
            CancelClickSequenceFinished();
            base.OnMouseRightButtonDown(e);
            if (_myViewModel != null)
            {
                _myViewModel.MouseStatus.ConvertedFromStylus = false;
            }
            int count = MSWindow.GetClickCountForElement(this, e);
            Point curPoint = GetMousePositionForViewModel(e);
            _myViewModel?.OnMouseRBDown(curPoint, count);
            CaptureMouseForClick = true;
            e.Handled = true;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            CaptureMouseForClick = false;

            if (!CanExecuteAnyFunction(e))
            {
                return;
            }

            ScheduleClickSequenceFinished();

            base.OnMouseRightButtonUp(e);
            if (_myViewModel != null)
            {
                _myViewModel.MouseStatus.ConvertedFromStylus = false;
            }

            Point curPoint = GetMousePositionForViewModel(e);
            _myViewModel?.OnMouseRBUp(curPoint, this);

            if (_myViewModel.ShouldFocusInText)
            {
                FocusCursor();
            }

            e.Handled = false; // set to false so that the Context menu can be open
        }

        /// <summary>
        /// Virtual so derived views can decide when their context menu may show. The base allows it
        /// only for the active document.
        /// </summary>
        protected virtual bool CanShowContextMenu()
        {
            return IsActiveDocument();
        }

        /// <summary>
        /// Runs as the context popup opens. The menu is rebuilt for the current selection, or
        /// removed when not allowed. A keyboard-opened menu is placed at the view model's position,
        /// or at the origin without a view model.
        /// </summary>
        protected void ContextPopupOpening(object sender, MiraLor.ContextPopupEventArgs args)
        {
            bool show = CanShowContextMenu();
            InitContextMenu(show);

            if (args.OpenByKeyboard && IsActiveDocument())
            {
                args.PopupPosition = _myViewModel?.GetContextMenuPosition() ?? new Point();
            }

            _tooltip.IsOpen = false;
        }

        /// <summary>
        /// Uses the shared menu from application resources and picks a toolbar part by selection. A
        /// table without a graphic gets the table toolbar. A graphic gets the shape toolbar when it
        /// is visible, else the table toolbar if a table is selected, else no toolbar.
        /// </summary>
        private void InitContextMenu(bool show)
        {
            if (show)
            {
                TwoPartContextMenu commonPart = null;
                string contextMenuAll = "xContextMenuAll";
                string contextMenuToolbar = "xContextMenuToolbar";
                commonPart = ((MSApplication)Application.Current).Resources[contextMenuAll] as TwoPartContextMenu;

                //it can be null only in design mode but we need to ignore this scenario
                if (_myViewModel != null)
                {
                    if (_myViewModel.IsTableSelected() && !_myViewModel.IsGraphicSelected())
                    {
                        contextMenuToolbar = "xContextMenuTableToolbar";
                    }
                    else if (_myViewModel.IsGraphicSelected())
                    {
                        if (_myViewModel.IsShapeToolbarVisible)
                        {
                            contextMenuToolbar = "xContextMenuShapeToolbar";
                        }
                        else if (_myViewModel.IsTableSelected())
                        {
                            contextMenuToolbar = "xContextMenuTableToolbar";
                        }
                        else
                        {
                            contextMenuToolbar = null;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(contextMenuToolbar) && commonPart != null)
                {
                    FrameworkElement ribbonPart = ((MSApplication)Application.Current).Resources[contextMenuToolbar] as FrameworkElement;
                    commonPart.AdditionalPart = ribbonPart;
                }

                if (commonPart != null)
                {
                    // Spelling entries are refreshed before the menu is attached, because the same
                    // menu instance is shared and still holds the entries from its last opening.
                    LoadSpellInMenu(commonPart);
                    ContextPopupService.SetContextMenu(this, commonPart);
                }

                _myViewModel?.UpdateContextMenuVisibility();
            }
            else
            {
                // Clearing the menu stops it from opening for this view.
                ContextPopupService.SetContextMenu(this, null);
            }
        }

        #region MarkToInsert

        /// <summary>
        /// Removes earlier spelling entries, then inserts new ones at the top. With an error at the
        /// cursor, the order is suggestions (or a disabled no-suggestions item), add to dictionary,
        /// ignore, then a separator. Two suggestions take positions 0 and 1, add goes to 2, ignore
        /// to 3 and the separator to 4.
        /// </summary>
        void LoadSpellInMenu(ContextMenu popupMenu)
        {
            ItemCollection items = popupMenu.Items;

            int itemsCount = items.Count;
            for (int i = 0; i < itemsCount; i++)
            {
                MenuItem currentMenuItem = items[i] as MenuItem;

                if (currentMenuItem != null && currentMenuItem.Tag == SpellMenuTag)
                {
                    // After a removal, the index and the count both step back, so the item that
                    // moved into this slot is checked too.
                    items.RemoveAt(i);
                    --i;
                    --itemsCount;
                }
            }

            if (_myViewModel == null)
            {
                return;
            }

            // Each command below captures this range, so it acts on the word found when the menu
            // was built.
            TDTextRange errorRange = _myViewModel.GetSpellErrorRangeAtCursor();
            if (errorRange != null && !errorRange.isInvalid())
            {
                int position = 0;

                IList<string> suggests = _myViewModel.GetSpellSuggestionsForRange(errorRange);
                if (suggests != null && suggests.Count > 0)
                {
                    foreach (string word in suggests)
                    {
                        MenuItem wordItem = new MenuItem();
                        wordItem.Header = word;
                        wordItem.Command = new DelegateCommand(param =>
                        {
                            // The chosen suggestion replaces the error range.
                            _myViewModel.ReplaceText(errorRange, word, 0);
                        }, param => CanExecuteChangeFunction(null));

                        wordItem.Tag = SpellMenuTag;

                        popupMenu.Items.Insert(position, wordItem);
                        ++position;
                    }
                }
                else
                {
                    MenuItem wordItem = new MenuItem();
                    wordItem.Header = OfficeSuite.Localization.LocalizersRegistry.Localize("SpellNoSuggestions");
                    wordItem.IsEnabled = false;

                    wordItem.Tag = SpellMenuTag;

                    popupMenu.Items.Insert(position, wordItem);
                    ++position;
                }

                MenuItem addToDictionaryCommand = new MenuItem();
                addToDictionaryCommand.Header = OfficeSuite.Localization.LocalizersRegistry.Localize("AddToDictionary");
                addToDictionaryCommand.Command = new DelegateCommand(param =>
                {
                    _myViewModel.AddToDictionary(errorRange);
                }, param => (_myViewModel != null && _myViewModel.DocumentViewModel != null && _myViewModel.DocumentViewModel.CanExecuteCommandWithFlags(CommandTypeFlags.ChangeCommand)));
                addToDictionaryCommand.Tag = SpellMenuTag;
                popupMenu.Items.Insert(position, addToDictionaryCommand);
                ++position;

                MenuItem ignoreWordCommand = new MenuItem();
                ignoreWordCommand.Header = OfficeSuite.Localization.LocalizersRegistry.Localize("IgnoreWord");
                ignoreWordCommand.Command = new DelegateCommand(param =>
                {
                    _myViewModel.IgnoreWord(errorRange);
                }, param => CanExecuteChangeFunction(null));
                ignoreWordCommand.Tag = SpellMenuTag;
                popupMenu.Items.Insert(position, ignoreWordCommand);
                ++position;

                SeparatorMenuItem menuSeparator = new SeparatorMenuItem();
                menuSeparator.Tag = SpellMenuTag;
                AutomationProperties.SetAutomationId(menuSeparator, "AutoCorrectSeparator");
                popupMenu.Items.Insert(position, menuSeparator);
            }
            else
            {
                // With no error at the cursor, the top of the menu gets a remove-from-dictionary
                // item and a separator. This needs Windows 10 or later, spellcheck on, no graphic
                // selected, and a correctly spelled word under the cursor.
                if (MiraLor.Utils.Windows10Detector.IsWindows10OrHigher() && !_myViewModel.IsGraphicSelected()
                    && _myViewModel.DocumentViewModel.IsSpellcheckEnabled)
                {
                    TDTextRange wordRange = _myViewModel.GetWordRangeIfWordIsCorrect();

                    if (wordRange != null && !wordRange.isInvalid())
                    {
                        MenuItem removeFromDictionaryCommand = new MenuItem();
                        removeFromDictionaryCommand.Header = OfficeSuite.Localization.LocalizersRegistry.Localize("RemoveFromDictionary");
                        removeFromDictionaryCommand.Command = new DelegateCommand(param =>
                        {
                            _myViewModel.RemoveFromDictionary(wordRange);
                        }, param => CanExecuteChangeFunction(null));
                        removeFromDictionaryCommand.Tag = SpellMenuTag;
                        popupMenu.Items.Insert(0, removeFromDictionaryCommand);

                        SeparatorMenuItem menuSeparator = new SeparatorMenuItem();
                        menuSeparator.Tag = SpellMenuTag;
                        popupMenu.Items.Insert(1, menuSeparator);
                    }
                }
            }
        }

        #endregion MarkToInsert

        #region Free drawing pen handlers 
        /// <summary>
        /// Handlers for the freehand drawing overlay, and they use the view model without a null
        /// check. A press where drawing cannot start ends the drawing with true.
        /// </summary>
        protected void FreeHandDrawing_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point pos = e.GetPosition(sender as IInputElement);
            if (!_myViewModel.CanStartFreeHandDrawOnPosition(pos))
            {
                _myViewModel.FreeHandDrawing.FinishFreeHandDrawing(true);
            }
        }

        /// <summary>
        /// While the left button is up, the cursor shows whether drawing can start at the pointer.
        /// </summary>
        protected void FreeHandDrawing_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                Point pos = e.GetPosition(sender as IInputElement);
                _myViewModel.FreeHandDrawing.UpdateCursor(_myViewModel.CanStartFreeHandDrawOnPosition(pos));
            }
        }

        /// <summary>
        /// Releasing a button ends the drawing with false and swallows the event.
        /// </summary>
        protected void FreeHandDrawing_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _myViewModel.FreeHandDrawing.FinishFreeHandDrawing(false);
            e.Handled = true;
        }

        /// <summary>
        /// The wheel is swallowed only while the left button is held, so the view cannot scroll
        /// mid-stroke.
        /// </summary>
        protected void FreeHandDrawing_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Typing text ends freehand drawing.
        /// </summary>
        protected void FreeHandDrawing_TextInput(object sender, TextCompositionEventArgs e)
        {
            _myViewModel.FreeHandDrawing.FinishFreeHandDrawing(true);
        }

        /// <summary>
        /// Escape ends freehand drawing. Every key is marked handled, so none reaches the editor
        /// while these handlers are attached.
        /// </summary>
        protected void FreeHandDrawing_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsDown && e.Key == Key.Escape)
            {
                _myViewModel.FreeHandDrawing.FinishFreeHandDrawing(true);
            }

            e.Handled = true;
        }
        #endregion

        #region Mouse Capture For Click

        /// <summary>
        /// Whether a click holds mouse capture. The setter calls UpdateCaptureMouse only when the
        /// value changes.
        /// </summary>
        bool _captureMouseForClick;
        protected bool CaptureMouseForClick
        {
            get
            {
                return _captureMouseForClick;
            }
            set
            {
                if (_captureMouseForClick != value)
                {
                    _captureMouseForClick = value;
                    UpdateCaptureMouse();
                }
            }
        }
        /// <summary>
        /// Capture, right-to-left point translation and scroll lookup all use this panel. Its
        /// bring-into-view handler moves with it when the panel is replaced.
        /// </summary>
        protected FrameworkElement MyItemsPanel
        {
            get
            {
                return _myItemsPanel;
            }
            set
            {
                if (_myItemsPanel != value)
                {
                    if (_myItemsPanel != null)
                    {
                        _myItemsPanel.RequestBringIntoView -= new RequestBringIntoViewEventHandler(WordBaseView_RequestBringIntoView);
                    }

                    _myItemsPanel = value;

                    if (_myItemsPanel != null)
                    {
                        _myItemsPanel.RequestBringIntoView += new RequestBringIntoViewEventHandler(WordBaseView_RequestBringIntoView);
                    }
                }
            }
        }

        /// <summary>
        /// Bring-into-view requests from the cursor element are marked handled, so focusing the
        /// caret does not scroll its ancestors. Other requests pass through.
        /// </summary>
        private void WordBaseView_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (e.Source is IMECursor)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hides the base methods inside this class, so capture goes through CaptureMouseForClick.
        /// UpdateCaptureMouse calls the base versions directly.
        /// </summary>
        new bool CaptureMouse()
        {
            throw new System.InvalidOperationException("Use CaptureMouseForClick");
        }

        new void ReleaseMouseCapture()
        {
            throw new System.InvalidOperationException("Use CaptureMouseForClick");
        }

        /// <summary>
        /// The first ScrollViewer above the items panel, kept once found.
        /// </summary>
        private ScrollViewer _parentScrollViewer;

        /// <summary>
        /// Walks visual parents up from the items panel. It returns null when there is no panel or
        /// no viewer above it, and a miss is not cached.
        /// </summary>
        private ScrollViewer FindScrollViewer()
        {
            if (_parentScrollViewer != null)
            {
                return _parentScrollViewer;
            }

            DependencyObject depObj = MyItemsPanel;
            while (depObj != null)
            {
                depObj = VisualTreeHelper.GetParent(depObj);
                if (depObj is ScrollViewer)
                {
                    _parentScrollViewer = (ScrollViewer)depObj;
                    return (ScrollViewer)depObj;
                }
            }

            return null;
        }

        bool _captureMouse;
        /// <summary>
        /// Applies CaptureMouseForClick to the real capture. _captureMouse records what was last
        /// applied, so each state change runs once.
        /// </summary>
        private void UpdateCaptureMouse()
        {
            bool capture = CaptureMouseForClick;
            if (_captureMouse != capture)
            {
                _captureMouse = capture;
                // The layout transform seems currently to only work for the List.
                // So try to get that one first for Mouse Capture. If no list is available,
                // take the complete control.
                if (MyItemsPanel != null)
                {
                    if (_captureMouse)
                    {
                        MyItemsPanel.LostMouseCapture += new MouseEventHandler(WordBaseView_LostMouseCapture);
                        MyItemsPanel.CaptureMouse();

                        // While captured, scrolling of the surrounding viewer sends a new mouse
                        // move. A drag then keeps tracking content that scrolls under a still
                        // pointer.
                        ScrollViewer scroller = FindScrollViewer();
                        if (scroller != null)
                        {
                            scroller.ScrollChanged += new ScrollChangedEventHandler(Scroller_ScrollChanged);
                        }
                    }
                    else
                    {
                        ScrollViewer scroller = FindScrollViewer();
                        if (scroller != null)
                        {
                            scroller.ScrollChanged -= new ScrollChangedEventHandler(Scroller_ScrollChanged);
                        }
                        MyItemsPanel.LostMouseCapture -= new MouseEventHandler(WordBaseView_LostMouseCapture);
                        MyItemsPanel.ReleaseMouseCapture();
                    }
                }
                else
                {
                    if (_captureMouse)
                    {
                        this.LostMouseCapture += new MouseEventHandler(WordBaseView_LostMouseCapture);
                        base.CaptureMouse();
                    }
                    else
                    {
                        base.ReleaseMouseCapture();
                        this.LostMouseCapture -= new MouseEventHandler(WordBaseView_LostMouseCapture);
                    }
                }
            }
        }

        /// <summary>
        /// Clearing the flag releases capture and unhooks handlers through UpdateCaptureMouse, and
        /// then the view model is told of the loss.
        /// </summary>
        private void WordBaseView_LostMouseCapture(object sender, MouseEventArgs e)
        {
            CaptureMouseForClick = false;
            (sender as FrameworkElement).LostMouseCapture -= new MouseEventHandler(WordBaseView_LostMouseCapture);

            _myViewModel?.OnLostMouseCapture(e);
        }

        /// <summary>
        /// Builds a MouseMove event at the current pointer position and passes it to OnMouseMove as
        /// if the mouse had moved.
        /// </summary>
        private void Scroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            MouseEventArgs mouseEventArgs = new MouseEventArgs(Mouse.PrimaryDevice, 0);
            mouseEventArgs.RoutedEvent = MouseMoveEvent;
            OnMouseMove(mouseEventArgs);
        }
        #endregion
        #region RequestBringIntoView        

        private void CanExecuteBringIntoView(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void BringIntoViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.BringIntoView();
            e.Handled = true;
        }

        #endregion
        #region Open, Close

        /// <summary>
        /// Looks up the sidebar by resource name and shows it in the main window. Returns null when
        /// the resource is missing or the main window is not an OfficeWindowBase.
        /// </summary>
        private SideBarBase OpenSideBar(string sideBarName)
        {
            SideBarBase sideBar = ((MSApplication)Application.Current).Resources[sideBarName] as SideBarBase;

            if (sideBar != null)
            {
                OfficeWindowBase mainWindow = ((MSApplication)Application.Current).MainWindow as OfficeWindowBase;
                if (mainWindow != null)
                {
                    mainWindow.ShowSideBar(sideBar);
                    return sideBar;
                }
            }

            return null;
        }

        /// <summary>
        /// Works like OpenSideBar, but hides the sidebar instead of showing it.
        /// </summary>
        private SideBarBase CloseSideBar(string sideBarName)
        {
            SideBarBase sideBar = ((MSApplication)Application.Current).Resources[sideBarName] as SideBarBase;

            if (sideBar != null)
            {
                OfficeWindowBase mainWindow = ((MSApplication)Application.Current).MainWindow as OfficeWindowBase;
                if (mainWindow != null)
                {
                    mainWindow.HideSideBar(sideBar);
                    return sideBar;
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// The editing interface of the current model. Null when there is no view model or no
        /// model.
        /// </summary>
        private EditorView EditorView
        {
            get { return _myViewModel?.Model?.getEditorView(); }
        }

        /// <summary>
        /// Returns the selected text without special characters. Returns empty when nothing is
        /// selected or the text is only whitespace.
        /// </summary>
        private string GetTextToParaphrase()
        {
            Selection selection = EditorView?.getSelection();
            string selectedText = string.Empty;
            if (selection?.isEmpty() == false)
            {
                selectedText = EditorView?.getStringWithoutSpecialCharacters(selection.getSelectionRange());
            }

            if (!string.IsNullOrWhiteSpace(selectedText))
            {
                return selectedText;
            }

            return string.Empty;
        }

        /// <summary>
        /// Runs the action as a change command through the document's async task call, under the
        /// given command name.
        /// </summary>
        private async Task CallAsyncAction(Action action, string cmdName)
        {
            await _myViewModel?.DocumentViewModel?.callAsyncTask(action, CommandTypeFlags.ChangeCommand, cmdName);
        }

        private async void InsertParaphrasedText(string paraphrasedText)
        {
            // The language is read before the task starts, and is 0 without an editor. The
            // paraphrase then replaces the standard selection in that language.
            int language = _myViewModel?.Model?.getEditorView()?.getCurrentLanguageCode() ?? 0;
            await CallAsyncAction(
                () =>
                {
                    _myViewModel?.Model?.getEditorView()?.replaceStandardSelection((quarefen.wordbe.String)paraphrasedText, language);
                },
                "ReplaceTextAsyncTask");
        }

        /// <summary>
        /// False when the sidebar resource is missing.
        /// </summary>
        protected bool IsSideBarExpanded(string sideBarName)
        {
            SideBarBase sideBar = ((MSApplication)Application.Current).Resources[sideBarName] as SideBarBase;

            return sideBar != null && sideBar.IsExpanded;
        }

        public void GotoBookmark()
        {
            OpenSideBar("BookamarksAndHeadingsSideBar");
        }

        public void GotoDebugPanel()
        {
            OpenSideBar("DebugSideBar");
        }

        /// <summary>
        /// Opens the translate sidebar with auto-close, selects it, and records an analytics event
        /// once it is open.
        /// </summary>
        public void GotoDocumentTranslate()
        {
            OpenSideBarAndSelectWithAutoClose(
                "TranslateDocumentSideBar",
                postOpenAction: sidebar =>
                {
                    MiraLor.CommonServiceLocator.GA4Analytics?.TrackTranslateViewShown();
                });
        }

        /// <summary>
        /// Builds a paraphraser from the configured proxy URL, the app id, and the current user's
        /// account and token plus the device id. Missing services or a missing user give null
        /// values.
        /// </summary>
        public IParaphraser CreateParaphraser()
        {
            var msConnectService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IMSConnectService>();
            var appInfo = CommonServiceLocator.ServiceLocator.Current.GetInstance<AppInfo.IAppInfo>();
            string clientId = appInfo?.AppId;
            var paraphraser = new MSConnectParaphraser(
                AppConfiguration.MSAIProxyApiUrl,
                account: msConnectService?.User?.Account,
                clientId: clientId,
                token: msConnectService?.User?.Token,
                deviceId: msConnectService?.DeviceId);

            return paraphraser;
        }

        /// <summary>
        /// Records that the assistant was shown and opens it on the selected text. If the dialog
        /// returns true, the paraphrased text replaces the selection.
        /// </summary>
        public void OpenAIAssistantDialog(object a)
        {
            IParaphraser paraphraser = CreateParaphraser();
            IGA4Analytics analytics = MiraLor.CommonServiceLocator.GA4Analytics;
            analytics?.TrackAIAssistantViewShown();

            AIAssistantDialog dialog = new AIAssistantDialog();
            var vm = new AIAssistantViewModel(paraphraser, GetTextToParaphrase(), analytics);
            dialog.DataContext = vm;
            bool paraphrased = dialog.ShowDialog() ?? false;

            if (paraphrased)
            {
                InsertParaphrasedText(vm.ParaphrasedText);
            }
        }

        /// <summary>
        /// A numeric parameter selects the theme sidebar tab. Anything else keeps the current tab.
        /// </summary>
        public void OpenChangeThemeSideBar(object param)
        {
            WordDocumentViewModel documentVM = _myViewModel.DocumentViewModel;
            WordBasePresenterViewModel mainTextVM = documentVM.MainTextViewModel;

            if (int.TryParse(param?.ToString(), out int result))
            {
                documentVM.ThemeSidebarSelectedTab = result;
            }

            OpenSideBarWithAutoClose("ChangeThemeSideBar");
        }

        public void OpenMoreStylesSideBar()
        {
            OpenSideBar("MoreStylesSideBar");
        }

        /// <summary>
        /// Only the main text view model toggles the ink sidebar flag. When the flag turns on, the
        /// sidebar opens bound to this view model. When it turns off, only the flag changes here.
        /// </summary>
        public void ToggleInsertInk()
        {
            if (_myViewModel != null)
            {
                if (_myViewModel == _myViewModel?.DocumentViewModel?.MainTextViewModel)
                {
                    _myViewModel.IsInkSidebarVisible = !_myViewModel.IsInkSidebarVisible;

                    if (_myViewModel.IsInkSidebarVisible)
                    {
                        OpenSideBarWithAutoClose("InkSideBar", sideBar =>
                        {
                            sideBar.DataContext = _myViewModel;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Opens a sidebar and ties it to the document: closing the document closes the sidebar by
        /// name. Closing the sidebar runs preCloseAction and removes both handlers, so neither
        /// fires again.
        /// </summary>
        protected SideBarBase OpenSideBarWithAutoClose(string sideBarName, Action<SideBarBase> postOpenAction = null, Action<SideBarBase> preCloseAction = null)
        {
            SideBarBase sidebar = OpenSideBar(sideBarName);
            WordDocumentViewModel documentViewModel = _myViewModel.DocumentViewModel;

            void SidebarClose()
            {
                preCloseAction?.Invoke(sidebar);

                sidebar.CloseSideBar -= SidebarClose;
                documentViewModel.DocumentClosed -= DocumentClosed;
            }

            void DocumentClosed()
            {
                CloseSideBar(sideBarName);
            }

            sidebar.CloseSideBar += SidebarClose;
            documentViewModel.DocumentClosed += DocumentClosed;

            postOpenAction?.Invoke(sidebar);

            return sidebar;
        }

        /// <summary>
        /// Does the same as OpenSideBarWithAutoClose, then selects the sidebar if it opened.
        /// </summary>
        private void OpenSideBarAndSelectWithAutoClose(string sideBarName, Action<SideBarBase> postOpenAction = null, Action<SideBarBase> preCloseAction = null)
        {
            var sidebar = OpenSideBarWithAutoClose(sideBarName, postOpenAction, preCloseAction);
            sidebar?.Select();
        }

        /// <summary>
        /// Acts only when the page borders sidebar is not already expanded. It puts a new page
        /// borders view model on the main text and opens the sidebar. Closing the sidebar clears
        /// that view model and both handlers, and closing the document closes the sidebar.
        /// </summary>
        public void OpenPageBordersSideBar(object obj)
        {
            if (!IsSideBarExpanded("PageBordersSideBar"))
            {
                WordBasePresenterViewModel mainTextVM = _myViewModel.DocumentViewModel.MainTextViewModel;

                mainTextVM.PageBordersVM = new PageBordersViewModel(_myViewModel.DocumentViewModel);

                var pageBordersSidebar = OpenSideBar("PageBordersSideBar");

                void PageBordersSidebar_CloseSideBar()
                {
                    mainTextVM.PageBordersVM = null;
                    pageBordersSidebar.CloseSideBar -= PageBordersSidebar_CloseSideBar;
                    mainTextVM.DocumentViewModel.DocumentClosed -= DocumentClosed;
                }

                void DocumentClosed()
                {
                    CloseSideBar("PageBordersSideBar");
                }

                pageBordersSidebar.CloseSideBar += PageBordersSidebar_CloseSideBar;
                mainTextVM.DocumentViewModel.DocumentClosed += DocumentClosed;
            }
        }

        public bool CanOpenPageBordersSidebar(object a)
        {
            return CanExecuteOnlyInPageView(null);
        }

        /// <summary>
        /// Creates table style previews scaled to the current DPI and updates them for the active
        /// view. A picked style is applied only while the active view has a table selected. Closing
        /// the sidebar disposes the styles and clears the document's reference.
        /// </summary>
        public void OpenTableStyleSideBar()
        {
            WordDocumentViewModel document = _myViewModel.DocumentViewModel;

            WBETableStyles styles = document.DocumentTableStyles;
            styles.setPreviewCellScale((float)UIHelper.GetCurrentDPIScaleFactor());

            TableStylesViewModel tableStylesVM = new TableStylesViewModel(styles);

            tableStylesVM.Update(document.ActiveViewModel);
            document.TableStylesVM = tableStylesVM;

            tableStylesVM.SelectedStyleChanged += (style, tblLook) =>
            {
                if (document?.ActiveViewModel?.HasTableSelected == true)
                {
                    document.ActiveViewModel.Model.applyTableStyle(style, tableStylesVM.TblLook);
                }
            };

            OpenSideBarWithAutoClose("TableStyleSideBar", null, a =>
            {
                styles.Dispose();
                document.TableStylesVM = null;
            }
            );
        }

        /// <summary>
        /// True only when the main text view model is the pages view model.
        /// </summary>
        public bool CanExecuteOnlyInPageView(object a)
        {
            return _myViewModel.DocumentViewModel.MainTextViewModel is PageView.WordPagesViewModel;
        }

        public bool CanExecuteOnlyInPageView() => CanExecuteOnlyInPageView(null);

        public bool IsEditingHeaderFooterMode()
        {
            return _myViewModel.DocumentViewModel.PagesViewModel?.IsEditingHeaderFooterMode == true;
        }

        /// <summary>
        /// True when the active view model is the main text and headers or footers are not being
        /// edited.
        /// </summary>
        public bool CanExecuteOnlyInMainText(object a)
        {
            return _myViewModel.DocumentViewModel.MainTextViewModel == _myViewModel.DocumentViewModel.ActiveViewModel
                && !IsEditingHeaderFooterMode();
        }

        /// <summary>
        /// Also true when this view's text is a main text textbox.
        /// </summary>
        public bool CanExecuteInMainTextOrTextBox()
        {
            return CanExecuteOnlyInMainText(null) || _myViewModel?.DocumentTextId == DocumentEditorTextId.mainTextTextbox;
        }

        /// <summary>
        /// Inserting a caption needs page view together with either the main text or a textbox.
        /// </summary>
        public bool CanExecuteInsertCaption()
        {
            return CanExecuteOnlyInPageView() && CanExecuteInMainTextOrTextBox();
        }
    }
}
