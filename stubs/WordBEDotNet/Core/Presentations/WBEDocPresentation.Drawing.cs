// Stands in for the native document engine: what a presentation draws: tiles, selection, text boxes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The drawing side of a presentation in the plain layout: tiles that show the text of the
    /// lines, the selection and the boxes of text ranges as rectangles in twips.
    /// </summary>
    public partial class WBEDocPresentation
    {
        /// <summary>
        /// The picture of a tile of a page: the page's lines that reach into the tile (a
        /// rectangle of the whole view, in pixels), each where the layout puts it.
        /// </summary>
        internal BitmapSource TileBitmapOf(int page, Rect tile)
        {
            return TileBitmap.Create((int)tile.Width, (int)tile.Height, LinesInTile(page, tile), Scale);
        }

        /// <summary>
        /// The text of each line of a page that reaches into a tile, with where the line starts
        /// in pixels of the tile.
        /// </summary>
        internal List<KeyValuePair<Point, string>> LinesInTile(int page, Rect tile)
        {
            List<KeyValuePair<Point, string>> lines = new List<KeyValuePair<Point, string>>();
            int[] starts = PageStarts();
            int end = page + 1 < starts.Length ? starts[page + 1] : Story.Paragraphs.Count;
            for (int pi = starts[page]; pi < end; pi++)
            {
                Point at = PositionTw(Story.ParagraphStart(pi));
                Point start = new Point(at.X * Scale - tile.X, at.Y * Scale - tile.Y);
                if (start.Y + Layout.LineHeight * Scale > 0 && start.Y < tile.Height)
                {
                    lines.Add(new KeyValuePair<Point, string>(start, Story.Paragraphs[pi].Text));
                }
            }
            return lines;
        }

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
