/*
 * Base control that draws a scaled preview of a mailing piece, with subclasses supplying width and
 * height in inches through their own dependency properties, the outline drawing and groups of
 * placeholder address lines. On every render the mailing size is converted to pixels and scaled to
 * fit the control's Width and Height while keeping its proportions. It is then centered, and
 * outline, address lines and any custom elements are drawn in that order. Pixel sizes are
 * recomputed from the inch values on each render, so only the inch settings need to be kept
 * current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WordApp.Dialogs.Mailings.Common;

namespace WordApp.Dialogs.Mailings
{
    public abstract class MailingPreviewControl : UserControl
    {
        protected abstract DependencyProperty MailingWidthProperty { get; }
        protected abstract DependencyProperty MailingHeightProperty { get; }
        protected abstract void DrawMailingOutline(DrawingContext drawingContext);
        protected abstract IList<AddressLines> AddressLines { get; set; }

        public double MailingWidthIn
        {
            get { return (double)GetValue(MailingWidthProperty); }
            set { SetValue(MailingWidthProperty, value); }
        }

        public double MailingHeightIn
        {
            get { return (double)GetValue(MailingHeightProperty); }
            set { SetValue(MailingHeightProperty, value); }
        }

        /// <summary>
        /// Has the PropertyChangedCallback shape, so subclasses can register it with their size
        /// properties to trigger a redraw.
        /// </summary>
        protected static void InvalidateOnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var previewControl = d as MailingPreviewControl;
            if (previewControl != null && e.OldValue != e.NewValue)
                previewControl.InvalidateVisual();
        }

        protected Size MailingSizePx { get; set; }

        /// <summary>
        /// Uses the control's explicit Width and Height; if they are left unset they are NaN and
        /// every computed size becomes NaN.
        /// </summary>
        protected Size MaxMailingSizePx => new(Width, Height);

        protected Size MinMailingSizePx { get; set; } = new(30, 15);

        protected Rect MailingRectPx => new(new Point(0, 0), MailingSizePx);

        /// <summary>
        /// Static and settable, so a change rescales the previews of every instance.
        /// </summary>
        protected static double InchesToPixelsScale { get; set; } = 20;

        protected static double MailingMarginRightIn { get; } = 0.35;

        protected double MailingMarginRightPx { get; set; }

        protected static readonly SolidColorBrush FillBrush = new(Colors.White);
        protected static readonly SolidColorBrush StrokeBrush = new(Colors.Black);
        protected static readonly Pen StrokePen = new() { Brush = StrokeBrush, Thickness = 1, StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round };

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            double controlScale = CalculateControlScale();
            UpdateSizes(controlScale);

            // Centers the scaled mailing; inside this transform the mailing rectangle starts at
            // (0, 0).
            var translation = new TranslateTransform((Width - MailingSizePx.Width) / 2, (Height - MailingSizePx.Height) / 2);
            drawingContext.PushTransform(translation);

            DrawMailingOutline(drawingContext);
            DrawMailingTextLines(drawingContext);
            DrawCustomElements(drawingContext);

            drawingContext.Pop();
        }

        private double CalculateControlScale()
        {
            // Example: 4 x 2 in gives 80 x 40 px at 20 px per inch; a 160 x 120 control gives
            // min(2, 3) = 2, so the mailing draws at 160 x 80. The 30 x 15 px minimum applies
            // before this scaling.
            var newSize = new Size(
                Math.Max(ToPixels(MailingWidthIn), MinMailingSizePx.Width),
                Math.Max(ToPixels(MailingHeightIn), MinMailingSizePx.Height));

            var controlScale = Math.Min(
                MaxMailingSizePx.Width / newSize.Width,
                MaxMailingSizePx.Height / newSize.Height);

            MailingSizePx = new Size(
                newSize.Width * controlScale,
                newSize.Height * controlScale);

            return controlScale;
        }

        protected virtual void UpdateSizes(double scale)
        {
            MailingMarginRightPx = ToPixels(MailingMarginRightIn, scale);

            foreach (var addressLines in AddressLines)
            {
                addressLines.SpacingPx = ToPixels(addressLines.SpacingIn, scale);
                addressLines.MarginTopLeftPx = new Point(
                    ToPixels(addressLines.MarginTopLeftIn.X, scale),
                    ToPixels(addressLines.MarginTopLeftIn.Y, scale));
                addressLines.LengthPx = ToPixels(addressLines.LengthIn, scale);
            }
        }

        protected double ToPixels(double inches, double controlScale = 1)
        {
            return inches * InchesToPixelsScale * controlScale;
        }

        protected virtual void DrawCustomElements(DrawingContext drawingContext)
        {
        }

        private void DrawMailingTextLines(DrawingContext drawingContext)
        {
            foreach (var addressLines in AddressLines)
            {
                var posY = MailingRectPx.Top + addressLines.MarginTopLeftPx.Y;

                var linesCount = addressLines.Count;
                // The count is tested before its decrement, so at most Count lines are drawn, and
                // drawing stops early at the bottom edge; with top margin 10, spacing 10, Count 5
                // and bottom 35, lines land at 10, 20 and 30.
                while (posY < MailingRectPx.Bottom && linesCount-- > 0)
                {
                    // Each line ends at its set length or at the right margin, whichever comes
                    // first.
                    drawingContext.DrawLine(StrokePen,
                        new Point(addressLines.MarginTopLeftPx.X, posY),
                        new Point(Math.Min(addressLines.MarginTopLeftPx.X + addressLines.LengthPx, MailingRectPx.Right - MailingMarginRightPx), posY));

                    posY += addressLines.SpacingPx;
                }
            }
        }
    }
}
