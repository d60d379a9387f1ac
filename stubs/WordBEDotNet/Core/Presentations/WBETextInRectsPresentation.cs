// Stands in for the native document engine: a story shown in a column of rectangles (comments, notes).
using System;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A story shown in rectangles of the page width, one under the other (the comments and
    /// notes panes); each rectangle holds one page's worth of lines.
    /// </summary>
    public partial class WBETextInRectsPresentation : WBEDocPresentation
    {
        private readonly WBETextInRectsPresentationDelegate _delegate;

        internal WBETextInRectsPresentation(WBEWordDocument owner, Story story, WBETextInRectsPresentationDelegate presentationDelegate, int dpi) : base(owner, story, dpi)
        {
            _delegate = presentationDelegate;
        }

        internal override int[] PageStarts()
        {
            int count = Math.Max(1, (Story.Paragraphs.Count + TextDocument.LinesPerPage - 1) / TextDocument.LinesPerPage);
            int[] starts = new int[count];
            for (int i = 0; i < count; i++)
            {
                starts[i] = i * TextDocument.LinesPerPage;
            }
            return starts;
        }

        internal override void Redraw()
        {
            _delegate?.redrawRects(0, (uint)Math.Max(0, getRectsCount() - 1), false);
        }

        internal override void OnSelectionChanged()
        {
            _delegate?.selectionChanged();
        }

        public int getRectsCount()
        {
            return PageStarts().Length;
        }

        public Rect getRectInWholeView(int rect)
        {
            return ToPixels(PageRectTw(rect));
        }

        public int getFirstVisibleRect()
        {
            return 0;
        }

        public int getLastVisibleRect()
        {
            return getRectsCount() - 1;
        }

        public int getFirstCachedRect()
        {
            return 0;
        }

        public int getLastCachedRect()
        {
            return getRectsCount() - 1;
        }

        public Rect getCursorBoxInRect(Cursor cursor)
        {
            Point p = PositionTw(cursor?.getTextPos() ?? Editor.Active);
            Rect rect = PageRectTw(PageOfParagraph(Story.ParagraphIndexAt(cursor?.getTextPos() ?? Editor.Active)));
            return new Rect((p.X - rect.X) * Scale, (p.Y - rect.Y) * Scale, 1, Layout.LineHeight * Scale);
        }

        public Rect getAutoCorrectBoxInRect(Cursor cursor, int autoCorrectRuleId)
        {
            return getCursorBoxInRect(cursor);
        }
    }
}
