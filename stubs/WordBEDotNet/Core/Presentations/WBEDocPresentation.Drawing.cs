// Stands in for the native document engine: what a presentation draws: tiles, selection, text boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The drawing side of a presentation in the plain layout: empty tiles, the selection and the
    /// boxes of text ranges as rectangles in twips.
    /// </summary>
    public partial class WBEDocPresentation
    {
        /// <summary>
        /// The boxes of a text range, one per line, in twips of the whole view.
        /// </summary>
        internal List<Rect> RangeRectsTw(int start, int end)
        {
            List<Rect> rects = new List<Rect>();
            if (end < start)
            {
                int t = start;
                start = end;
                end = t;
            }
            foreach (int pi in Story.ParagraphsIn(start, end))
            {
                int pStart = Story.ParagraphStart(pi);
                int pEnd = Story.ParagraphEnd(pi);
                int from = Math.Max(start, pStart);
                int to = Math.Min(end, pEnd);
                Point a = PositionTw(from);
                double width = (to - from) * Layout.CharWidth;
                if (end > pEnd)
                {
                    width += Layout.CharWidth / 2;
                }
                if (width > 0)
                {
                    rects.Add(new Rect(a.X, a.Y, width, Layout.LineHeight));
                }
            }
            return rects;
        }

        /// <summary>
        /// The selection's boxes on a page, in twips of the page.
        /// </summary>
        internal RectFVector SelectionRectsOnPage(int page)
        {
            RectFVector result = new RectFVector();
            if (Editor.SelectionEnd <= Editor.SelectionStart)
            {
                return result;
            }
            Rect pageRect = PageRectTw(page);
            foreach (Rect rect in RangeRectsTw(Editor.SelectionStart, Editor.SelectionEnd).Where(r => r.Y >= pageRect.Y && r.Y < pageRect.Bottom))
            {
                result.Add(new RectF((float)(rect.X - pageRect.X), (float)(rect.Y - pageRect.Y), (float)(rect.Right - pageRect.X), (float)(rect.Bottom - pageRect.Y)));
            }
            return result;
        }

        /// <summary>
        /// A graphic's box in twips of its page, or an empty rect.
        /// </summary>
        internal Rect GraphicRectTw(Cursor cursor)
        {
            int id = cursor?.getHitGraphicId() ?? WordBEDotNet.INVALID_OBJECT_ID;
            GraphicRecord graphic = Document.Graphics.FirstOrDefault(g => g.Id == id) ?? Editor.SelectedGraphics.FirstOrDefault();
            return graphic == null ? Rect.Empty : new Rect(graphic.X, graphic.Y, graphic.Width, graphic.Height);
        }
    }
}
