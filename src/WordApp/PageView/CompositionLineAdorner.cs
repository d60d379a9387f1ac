/*
 * Adorner that draws one-pixel black lines over its adorned element, one for each Rect in the list
 * given at construction.
 */
namespace WordApp.PageView
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Media;

    internal class CompositionLineAdorner : Adorner
    {
#pragma warning disable IDE0052 // Remove unread private members
        readonly IList<Rect> _lines;

        internal CompositionLineAdorner(UIElement adornedElement, IList<Rect> lines) : base(adornedElement)
        {
            _lines = lines;
            this.SnapsToDevicePixels = true;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(new SolidColorBrush(Colors.Black), 1d);
            // Each Rect serves as a segment from its top-left to its bottom-right corner, so a
            // rect with zero height yields a horizontal line.
            foreach (var line in this._lines)
                drawingContext.DrawLine(pen, line.TopLeft, line.BottomRight);
        }
#pragma warning restore IDE0052 // Remove unread private members
    }
}
