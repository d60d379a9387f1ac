/*
 * Base control for a table segment. After the template is applied, it hooks press and release on
 * the rectangle part. While a left or right button is held, it also listens to moves and captures
 * the mouse. Subclasses react through the three virtual Impl hooks, and the data context supplies
 * the segment view model.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using Point = System.Windows.Point;

namespace WordApp
{
    [TemplatePart(Name = "PART_Rectangle", Type = typeof(Rectangle))]
    public class BaseTableSegmentView : Control
    {
        static BaseTableSegmentView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BaseTableSegmentView), new FrameworkPropertyMetadata(typeof(BaseTableSegmentView)));
        }

        public BaseTableSelectionSegmentViewModel ViewModel
        {
            get
            {
                return this.DataContext as BaseTableSelectionSegmentViewModel;
            }
        }

        protected Rectangle Rect { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Rect = (Rectangle)GetTemplateChild("PART_Rectangle");

            SubscribeToRectEvents();            
        }

        protected virtual void SubscribeToRectEvents()
        {
            Rect.MouseDown += OnMouseDown;
            Rect.MouseUp += OnMouseUp;
        }

        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed
                || e.RightButton == MouseButtonState.Pressed)
            {
                // The move handler is attached per press and removed in OnMouseUp, so moves are
                // seen only between press and release. Capture keeps them arriving when the
                // pointer leaves the rectangle.
                Rect.MouseMove += OnMouseMove;
                OnMouseDownImpl(sender, e);

                Rect.CaptureMouse();

                // A press with neither left nor right button held is not marked handled and
                // triggers no hooks.
                e.Handled = true;
            }
        }
        public void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            OnMouseUpImpl(sender, e);

            Rect.MouseMove -= OnMouseMove;
            Rect.ReleaseMouseCapture();

            // Only left-button releases are marked handled; other releases keep routing.
            if (e.ChangedButton == MouseButton.Left)
                e.Handled = true;
        }
        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
            OnMouseMoveImpl(sender, e);
        }

        protected virtual void OnMouseDownImpl(object sender, MouseEventArgs e)
        {
            //empty
        }
        protected virtual void OnMouseUpImpl(object sender, MouseButtonEventArgs e)
        {
            //empty
        }
        protected virtual void OnMouseMoveImpl(object sender, MouseEventArgs e)
        {
            //empty
        }

        /// <summary>
        /// Shifts a segment-local point by the segment rectangle's origin. For example, (10, 4) in
        /// a segment at (100, 50) becomes (110, 54).
        /// </summary>
        protected Point TranslateToView(Point pt)
        {
            return new Point(pt.X + ViewModel.Rect.Left,
                             pt.Y + ViewModel.Rect.Top);
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new TableSegmentViewAutomationPeer(this, Rect);
        }
    }
}
