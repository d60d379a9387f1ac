/*
 * Turns mouse gestures on a table segment's rectangle into either a click selection or a drag of
 * an attached handle. A press records the start point relative to the sender's parent. A move past
 * a small threshold starts the drag, shows the frame part and publishes the owner as the parent
 * view's selected info; every later move reports the offset from the press point. Release either
 * ends the drag and clears the parent's selection, or runs begin and end selection at the release
 * point translated into view coordinates. Visibility is recomputed from the active flag, the drag
 * state and the hover state.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Shapes;
using WordApp;
using Point = System.Windows.Point;

namespace WordApp
{
    [TemplatePart(Name = "PART_TableFrame", Type = typeof(Rectangle))]
    public class AttachedHandlerTableSegmentView : BaseTableSegmentView
    {
        /// <summary>
        /// A drag starts once the pointer has moved at least 5 units along X or along Y from the
        /// press point. For example, a move of (3, 6) starts a drag, while (4, 4) does not.
        /// </summary>
        static Vector MinDragMove = new Vector(5, 5);
        /// <summary>
        /// Set on press and cleared on release. While it is null, mouse moves do nothing, so moves
        /// without a prior press are ignored.
        /// </summary>
        private Point? _mouseDownPoint;
        private bool _isMoving;
        private bool _isMouseOver;

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(AttachedHandlerTableSegmentView), new PropertyMetadata(IsActivePropertyChangedCallback));
        public static readonly DependencyProperty ParentViewProperty =
            DependencyProperty.Register("ParentView", typeof(TableSelectionView), typeof(AttachedHandlerTableSegmentView), new PropertyMetadata(null));

        protected TableAttachedHandlerSegmentViewModel AttachedHandlerViewModel
        {
            get
            {
                return this.DataContext as TableAttachedHandlerSegmentViewModel;
            }
        }

        protected Rectangle TableFrame { get; set; }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public TableSelectionView ParentView
        {
            get { return (TableSelectionView)GetValue(ParentViewProperty); }
            set { SetValue(ParentViewProperty, value); }
        }

        private static void IsActivePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as AttachedHandlerTableSegmentView;
            control?.UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            // The control stays visible while any of the three flags holds. Hidden rather than
            // Collapsed keeps its layout slot reserved.
            bool isVisible = IsActive || _isMoving || _isMouseOver;
            Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            TableFrame = (Rectangle)GetTemplateChild("PART_TableFrame");
            TableFrame.Visibility = Visibility.Collapsed;

            UpdateVisibility();
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Entering does not call UpdateVisibility, so this flag takes effect at the next
            // recompute (leave, release or an IsActive change).
            _isMouseOver = true;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _isMouseOver = false;
            UpdateVisibility();
        }

        protected override void OnMouseDownImpl(object sender, MouseEventArgs e)
        {
            base.OnMouseDownImpl(sender, e);

            _mouseDownPoint = e.GetPosition((sender as FrameworkElement).Parent as IInputElement);
            ViewModel?.OnMouseDown();
        }
        protected override void OnMouseUpImpl(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseUpImpl(sender, e);

            if (_isMoving)
            {
                // Undoes the selected info that was set on the parent when the drag started.
                this.ParentView.SelectedInfo = null;
                AttachedHandlerViewModel?.EndDragHandle();
            }
            else
            {
                ViewModel?.BeginSelection();
                Point mouseUpPoint = e.GetPosition(sender as IInputElement);
                Point convertedPoint = TranslateToView(mouseUpPoint);
                ViewModel?.EndSelection(convertedPoint);
            }

            // The frame is hidden and the drag flag cleared for both outcomes, so the next press
            // starts from a clean state.
            TableFrame.Visibility = Visibility.Collapsed;
            _isMoving = false;
            UpdateVisibility();

            _mouseDownPoint = null;
        }
        protected override void OnMouseMoveImpl(object sender, System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseMoveImpl(sender, e);
            if (_mouseDownPoint.HasValue)
            {
                Point mouseMovePoint = e.GetPosition((sender as FrameworkElement).Parent as IInputElement);
                // The offset is measured from the press point, not from the previous move, so
                // DeltaDragHandle receives the total displacement each time.
                Vector v = mouseMovePoint - _mouseDownPoint.Value;

                if (!_isMoving)
                {
                    if (Math.Abs(v.X) >= MinDragMove.X || Math.Abs(v.Y) >= MinDragMove.Y)
                    {
                        AttachedHandlerViewModel?.StartDragHandle();
                        _isMoving = true;
                        this.ParentView.SelectedInfo = ViewModel.Owner;

                        TableFrame.Visibility = Visibility.Visible;
                    }
                }
                // Checked again after the threshold test, so the move that starts the drag is also
                // reported as a delta.
                if (_isMoving)
                {
                    AttachedHandlerViewModel?.DeltaDragHandle(v);
                }
            }
        }
    }
}
