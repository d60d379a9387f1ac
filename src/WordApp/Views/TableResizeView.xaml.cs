/*
 * A WPF control for dragging a table border line. On each left mouse press it builds a fresh
 * Thumb, forces a layout pass and forwards the press to that thumb, so the thumb runs the drag.
 * When the drag starts, HorizontalChange and VerticalChange are reset to zero. Each delta adds to
 * them, clamped to MinPoint and MaxPoint, and on completion CompleteTableResizeCommand runs with
 * the view as its parameter. The cursor depends on whether the control is taller than it is wide,
 * and the cursor objects are static fields shared by every instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DependencyObject = System.Windows.DependencyObject;

namespace WordApp.Views;

/// <summary>
/// Interaction logic for TableResizeView.xaml
/// </summary>
public partial class TableResizeView : UserControl
{
        /// <summary>
        /// Executed when the drag completes, with the view passed as the parameter. If it is unset,
        /// completing a drag does nothing.
        /// </summary>
        public static readonly DependencyProperty CompleteTableResizeCommandProperty =
            DependencyProperty.Register(nameof(CompleteTableResizeCommand), typeof(ICommand), typeof(TableResizeView));

        /// <summary>
        /// The running X offset since the drag started, kept inside [MinPoint.X, MaxPoint.X]. It
        /// stays NaN until the first DragStarted sets it to zero.
        /// </summary>
        public static readonly DependencyProperty HorizontalChangeProperty =
            DependencyProperty.Register(nameof(HorizontalChange), typeof(double), typeof(TableResizeView), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.None));

        public static readonly DependencyProperty VerticalChangeProperty =
            DependencyProperty.Register(nameof(VerticalChange), typeof(double), typeof(TableResizeView), new FrameworkPropertyMetadata(double.NaN, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// The X component bounds HorizontalChange and the Y component bounds VerticalChange. With
        /// the default (0,0) for both points, every delta clamps to zero.
        /// </summary>
        public static readonly DependencyProperty MinPointProperty =
            DependencyProperty.Register(nameof(MinPoint), typeof(Point), typeof(TableResizeView), new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.None));

        public static readonly DependencyProperty MaxPointProperty =
            DependencyProperty.Register(nameof(MaxPoint), typeof(Point), typeof(TableResizeView), new FrameworkPropertyMetadata(default(Point), FrameworkPropertyMetadataOptions.None));

        public static readonly DependencyProperty LineStyleProperty =
            DependencyProperty.Register(nameof(LineStyle), typeof(Style), typeof(TableResizeView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None));


        /// <summary>
        /// Static, so all instances share one cursor object. InitCursor passes it by ref to
        /// CursorUtils.EnsureCursor along with a .cur file name.
        /// </summary>
        private static Cursor CursorVerticalMoveBorder = null;

        private static Cursor CursorHorizontalMoveBorder = null;

        /// <summary>
        /// The thumb currently hosted in xDragThumbContainer; it is replaced on every left mouse
        /// press.
        /// </summary>
        private Thumb _dragThumb;
        private Style _shapeEditorThumbStyle;

        public double HorizontalChange
        {
            get
            {
                return (double) GetValue(HorizontalChangeProperty);
            }
            set
            {
                SetValue(HorizontalChangeProperty, value);
            }
        }

        public double VerticalChange
        {
            get
            {
                return (double) GetValue(VerticalChangeProperty);
            }
            set
            {
                SetValue(VerticalChangeProperty, value);
            }
        }

        public ICommand CompleteTableResizeCommand
        {
            get
            {
                return (ICommand)GetValue(CompleteTableResizeCommandProperty);
            }
            set
            {
                SetValue(CompleteTableResizeCommandProperty, value);
            }
        }

        public Point MinPoint
        {
            get
            {
                return (Point)GetValue(MinPointProperty);
            }
            set
            {
                SetValue(MinPointProperty, value);
            }
        }
        
        public Point MaxPoint
        {
            get
            {
                return (Point)GetValue(MaxPointProperty);
            }
            set
            {
                SetValue(MaxPointProperty, value);
            }
        }

        public Style LineStyle
        {
            get
            {
                return (Style)GetValue(LineStyleProperty);
            }
            set
            {
                SetValue(LineStyleProperty, value);
            }
        }


        public TableResizeView()
        {
            this.InitializeComponent();

            // This has to follow InitializeComponent so the resources declared in XAML can be
            // found. FindResource throws if the key is missing.
            _shapeEditorThumbStyle = (Style)this.FindResource("TableThumbStyle");
            SetupDragThumb();
        }

        /// <summary>
        /// The old thumb's handlers are detached first, so a discarded thumb can no longer call
        /// into this view. A new thumb is then wired up, styled and placed in the container, which
        /// replaces the previous content.
        /// </summary>
        private void SetupDragThumb()
        {
            if (_dragThumb != null)
            {
                _dragThumb.DragStarted -= this.Thumb_DragStarted;
                _dragThumb.DragDelta -= this.Thumb_DragDelta;
                _dragThumb.DragCompleted -= Thumb_DragComplete;
            }

            Thumb dragThumb = new Thumb();
            dragThumb.DragStarted += this.Thumb_DragStarted;
            dragThumb.DragDelta += this.Thumb_DragDelta;
            dragThumb.DragCompleted += Thumb_DragComplete;

            dragThumb.Style = _shapeEditorThumbStyle;

            this.xDragThumbContainer.Content = dragThumb;
            _dragThumb = null;
            _dragThumb = dragThumb;
        }

        public void InitCursor()
        {
            // A tall, narrow control gets the horizontal-move cursor: for example Width 4 and
            // Height 300 gives HorizontalMoveBorder. Equal sizes, or an unset (NaN) Width or
            // Height, make the comparison false, so the vertical-move cursor is used.
            if (this.Width < this.Height)
            {
                MiraLor.CursorUtils.EnsureCursor(ref CursorHorizontalMoveBorder, "HorizontalMoveBorder.cur");
                this.Cursor = CursorHorizontalMoveBorder;
            }
            else
            {
                MiraLor.CursorUtils.EnsureCursor(ref CursorVerticalMoveBorder, "VerticalMoveBorder.cur");
                this.Cursor = CursorVerticalMoveBorder;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // The thumb is rebuilt before forwarding, so every press starts on a newly wired
            // thumb.
            SetupDragThumb();
            this.UpdateLayout(); // Force thumb size/position calculations

            if (_dragThumb != null)
            {
                _dragThumb.RaiseEvent(e); // Passthrough this event to the thumb that should handle it
            }

            // Marking the event handled keeps the press from bubbling to parent elements.
            e.Handled = true;
        }

        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // For example, stored 10, delta 5, MaxPoint.X 12 and MinPoint.X -20 gives 15, which
            // clamps to 12. The Max is applied last, so if MinPoint exceeds MaxPoint the minimum
            // wins.
            double newH = this.HorizontalChange + e.HorizontalChange;
            newH = Math.Min(newH, MaxPoint.X);
            newH = Math.Max(newH, MinPoint.X);
            HorizontalChange = newH;

            double newV = this.VerticalChange + e.VerticalChange;
            newV = Math.Min(newV, MaxPoint.Y);
            newV = Math.Max(newV, MinPoint.Y);
            VerticalChange = newV;
        }

        private void Thumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // Resetting to zero makes each drag accumulate from its own start, and it also
            // replaces the initial NaN.
            this.HorizontalChange = 0;
            this.VerticalChange = 0;

            this.InitCursor();
        }

        private void Thumb_DragComplete(object sender, DragCompletedEventArgs e)
        {
            // The command receives the view, from which it can read the final HorizontalChange and
            // VerticalChange.
            this.CompleteTableResizeCommand?.Execute(this);
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            //This code is added to get the focus back to the line after a contextmenu is opened
            if (e.Property.Name == "Visibility")
            {
                var oldValue = (Visibility)e.OldValue;
                var newValue = (Visibility)e.NewValue;
                if (oldValue == Visibility.Hidden && newValue == Visibility.Visible)
                {
                    this.Focus();
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Every key press is marked handled at the preview stage, so no KeyDown reaches this
            // control or the thumb inside it.
            e.Handled = true;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width or Height may have changed which side is longer, so the cursor is chosen
            // again.
            this.InitCursor();
        }
}
