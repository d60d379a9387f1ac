/*
 * Turns mouse drags, stylus taps and touch manipulations into calls on an InsertShapeViewModel
 * that start, resize and finish a shape being inserted by drag. Mouse input stores the press
 * point, captures the mouse and reports each move or wheel as an offset from that point, creating
 * the shape on release, while losing capture ends the drag. Touch goes through WPF manipulation
 * events: a stylus tap creates a shape at once at zero size and cancels later deltas, while a
 * translate reports offsets from where the first manipulator started. The view model comes from
 * DataContext, and the handlers return early when it is absent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MiraLor;

namespace WordApp.Views
{
    /// <summary>
    /// Interaction logic for InsertShapeWithDragView.xaml
    /// </summary>
    public partial class InsertShapeWithDragView : UserControl
    {
        /// <summary>
        /// Press point in this control's coordinates; move, wheel and release offsets are all
        /// measured from it.
        /// </summary>
        private Point MouseDownPosition;

        /// <summary>
        /// Set by the most recent stylus system gesture being a tap and cleared at each
        /// manipulation start; while set, OnManipulationDelta cancels the manipulation so the tap
        /// is not also read as a drag.
        /// </summary>
        private bool _seenTapGesture;
        /// <summary>
        /// True from a manipulation accepted in OnManipulationStarting until
        /// OnManipulationCompleted; deltas arriving while it is false cancel the manipulation.
        /// </summary>
        private bool _hasManipulation = false;
        /// <summary>
        /// Touch state: the first manipulator's start point in local coordinates, plus positions
        /// translated to the main window, where _previousScreenCoordPosition lets deltas that did
        /// not move be skipped.
        /// </summary>
        private Point _originThumbPoint, _previousScreenCoordPosition, _originScreenCoordPosition;

        public InsertShapeWithDragView()
        {
            this.InitializeComponent();
            this.IsManipulationEnabled = true;
        }

        public InsertShapeViewModel ViewModel
        {
            get { return this.DataContext as InsertShapeViewModel; }
        }
        
        /// <summary>
        /// Setting true captures the mouse and false releases it, and nothing happens when capture
        /// already matches, so repeated sets have no effect.
        /// </summary>
        protected bool HasCaptureMouse
        {
            get { return this.IsMouseCaptured; }
            set
            {
                if (value && !this.IsMouseCaptured)
                    this.CaptureMouse();
                else if (!value && this.IsMouseCaptured)
                    this.ReleaseMouseCapture();
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (ViewModel == null)
            {
                return;
            }

            // The press starts a drag only when the view model expects drag insertion; otherwise
            // the event passes on unhandled and no capture is taken.
            if (ViewModel.ShouldInsertShapeByDrag)
            {
                Point p = e.GetPosition(this);
                ViewModel.StartCreateShapeByDrag(p);

                MouseDownPosition = e.GetPosition(this);

                e.Handled = true;

                // Capture keeps move and release events coming to this control when the pointer
                // leaves it during the drag.
                this.HasCaptureMouse = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (ViewModel == null)
            {
                return;
            }

            // The final offset is sent before CreateShapeViaDrag so the shape takes its size at
            // release; a press at (10,20) and release at (60,80) reports (50,60).
            if (ViewModel.IsInInsertShapeByDragging)
            {
                Point p = e.GetPosition(this);
                ViewModel.UpdateCreateShapeByDrag(p.X - MouseDownPosition.X, p.Y - MouseDownPosition.Y);

                ViewModel.CreateShapeViaDrag();

                e.Handled = true;
            }

            // Released whatever the drag state; releasing raises LostMouseCapture, so
            // OnLostMouseCapture then calls EndCreateShapeByDrag.
            this.HasCaptureMouse = false;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);

            if (ViewModel == null)
            {
                return;
            }

            // Reports the current pointer offset as a move does, but leaves the event unhandled so
            // the wheel still reaches other handlers.
            if (ViewModel.IsInInsertShapeByDragging)
            {
                Point p = e.GetPosition(this);
                ViewModel.UpdateCreateShapeByDrag(p.X - MouseDownPosition.X, p.Y - MouseDownPosition.Y);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (ViewModel == null)
            {
                return;
            }

            if (ViewModel.IsInInsertShapeByDragging)
            {
                Point p = e.GetPosition(this);
                ViewModel.UpdateCreateShapeByDrag(p.X - MouseDownPosition.X, p.Y - MouseDownPosition.Y);

                e.Handled = true;
            }
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            if (ViewModel == null)
            {
                return;
            }

            // Runs whenever capture is lost, both after the release on button up and when capture
            // is taken away elsewhere, so the drag is ended either way.
            ViewModel.EndCreateShapeByDrag();
        }

        private bool AreCloseForDoubleTap(Point tap1, Point tap2)
        {
            if ((tap2 - tap1).LengthSquared < 2500)
            {
                return true;
            }
            return false;
        }

        protected override void OnStylusSystemGesture(StylusSystemGestureEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            if (!ViewModel.ShouldInsertShapeByDrag)
            {
                return;
            }

            Point tapPosition = e.GetPosition(this);
            // Every system gesture overwrites the flag, so a later gesture that is not a tap
            // clears it again.
            _seenTapGesture = e.SystemGesture == SystemGesture.Tap;
            if (_seenTapGesture)
            {
                this.ManipulateTapped(tapPosition);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs start, a zero offset update and create in a single step, so a tap inserts a shape
        /// at the tap point without any drag.
        /// </summary>
        protected virtual void ManipulateTapped(Point tapPosition)
        {
            if (ViewModel != null && ViewModel.ShouldInsertShapeByDrag)
            {
                ViewModel.StartCreateShapeByDrag(tapPosition);
                ViewModel.UpdateCreateShapeByDrag(0, 0);
                ViewModel.CreateShapeViaDrag();
            }
        }
        
        // Determines if the manipulation should be tolerated
        protected override void OnManipulationStarting(ManipulationStartingEventArgs e)
        {
            _seenTapGesture = false;

            if (ViewModel == null)
            {
                return;
            }

            if (!ViewModel.ShouldInsertShapeByDrag)
            {
                return;
            }

            // Only translation is requested, and manipulator positions are reported relative to
            // this control.
            e.Mode = ManipulationModes.Translate;
            e.ManipulationContainer = this;

            _hasManipulation = true;

            // Rely on CaptureStylus much like CaptureMouse for stylus input.
            this.CaptureStylus();

            // Drag state is set up only for a single-manipulator start; with more manipulators the
            // manipulation is still accepted and _hasManipulation is true, but
            // StartCreateShapeByDrag is not called.
            if (e.Manipulators.Count() == 1)
            {
                _originThumbPoint = e.Manipulators.First().GetPosition(this);
                // Both window positions start equal, so the first delta at the same spot sends no
                // update.
                _previousScreenCoordPosition = _originScreenCoordPosition = this.TranslatePoint(_originThumbPoint, (MSApplication.Current).MainWindow);

                ViewModel.StartCreateShapeByDrag(_originThumbPoint);
                e.Handled = true;
            }
        }

        protected override void OnManipulationDelta(ManipulationDeltaEventArgs e)
        {
            // Suppress sending manipulation delta movement if we've seen a tap.
            if (_seenTapGesture || !_hasManipulation)
            {
                // If we've seen an actile tap then we don't interpret drags and should try
                // to never fire manipulation delta. Mark the manipulation handled and cancel it to
                // not see any further OnManipulationDelta calls.
                e.Handled = true;
                e.Cancel();
                return;
            }

            // Ignore OnManipulationDelta calls if we have no manipulators or if they are
            // just inertia effects.
            if (e.IsInertial || e.Manipulators.Count() == 0)
            {
                e.Complete();
                e.Handled = true;
                return;
            }

            if (ViewModel == null)
            {
                e.Complete();
                e.Handled = true;
                return;
            }
            
            var currentPos = e.Manipulators.First().GetPosition(this);
            var currentScreenCoords = this.TranslatePoint(currentPos, (MSApplication.Current).MainWindow);

            // Only a change in window position sends an update; with the start at (100,100) and
            // the manipulator now at (130,90) the view model gets (30,-10).
            if (currentScreenCoords != _previousScreenCoordPosition)
            {
                _previousScreenCoordPosition = currentScreenCoords;

                ViewModel.UpdateCreateShapeByDrag(currentPos.X - _originThumbPoint.X, currentPos.Y - _originThumbPoint.Y);
            }

            // Mark the event as handled so we don't get other unexpected states.
            e.Handled = true;
        }

        protected override void OnManipulationInertiaStarting(ManipulationInertiaStartingEventArgs e)
        {
            // Mark the manipulation handled if it was one that we tolerated.  This
            // suppresses bubbling up to the viewport (thus suppressing a pan).
            if (_hasManipulation)
            {
                e.Handled = true;
            }
        }

        protected override void OnManipulationCompleted(ManipulationCompletedEventArgs e)
        {
            // Runs for every completed manipulation, before _hasManipulation is checked, and
            // stylus capture taken in OnManipulationStarting is then released.
            ViewModel?.CreateShapeViaDrag();

            this.ReleaseStylusCapture();

            if (_hasManipulation)
            {
                // If we've seen any inertia or fewer than 1 manipulators
                // then cancel the manipulation and exit.
                if (e.IsInertial || e.Manipulators.Count() == 0)
                {
                    e.Cancel();
                    e.Handled = true;

                    _hasManipulation = false;
                    return;
                }

                // The flag is cleared on both paths, so the next manipulation begins with no
                // accepted manipulation recorded.
                _hasManipulation = false;
                // Mark the event handled.
                e.Handled = true;
            }
        }
    }
}
