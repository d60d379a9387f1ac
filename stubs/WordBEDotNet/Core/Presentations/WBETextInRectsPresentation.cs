// Stands in for the native document engine: a story shown in a column of rectangles (comments, notes).
using System;
using System.Linq;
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

        // The height of a tile in pixels: a page at a high zoom is drawn in several tiles.
        private const int TileHeight = 1024;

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

        internal override void OnCorrectionsChanged()
        {
            _delegate?.didApplyAutocorrect();
            _delegate?.updateAppliedCorrections();
        }

        public int getRectsCount()
        {
            return PageStarts().Length;
        }

        public Rect getRectInWholeView(int rect)
        {
            return ToPixels(PageRectTw(rect));
        }

        public virtual int getFirstVisibleRect()
        {
            return 0;
        }

        public virtual int getLastVisibleRect()
        {
            return getRectsCount() - 1;
        }

        public virtual int getFirstCachedRect()
        {
            return 0;
        }

        public virtual int getLastCachedRect()
        {
            return getRectsCount() - 1;
        }

        public Rect getCursorBoxInRect(Cursor cursor)
        {
            Point p = PositionTw(cursor?.getTextPos() ?? Editor.Active);
            Rect rect = PageRectTw(PageOfParagraph(Story.ParagraphIndexAt(cursor?.getTextPos() ?? Editor.Active)));
            return new Rect((p.X - rect.X) * Scale, (p.Y - rect.Y) * Scale, 1, Layout.LineHeight * Scale);
        }

        public Rect getAutoCorrectBoxInRect(Cursor cursor, AutoCorrectRulesID autoCorrectRuleId)
        {
            Rect box = getCursorBoxInRect(cursor);
            box.Width = Layout.CharWidth * Scale;
            return box;
        }

        /// <summary>
        /// The tiles of a page, in pixels of the page: bands of the page's width, TileHeight high.
        /// </summary>
        public TilesVector getTilesForPage(int rect)
        {
            TilesVector tiles = new TilesVector();
            if (rect >= 0 && rect < getRectsCount())
            {
                Rect whole = getRectInWholeView(rect);
                for (double y = 0; y < whole.Height; y += TileHeight)
                {
                    tiles.Add(new WBETileInfo(new Rect(0, y, whole.Width, Math.Min(TileHeight, whole.Height - y)), this, rect));
                }
            }
            return tiles;
        }

        /// <summary>
        /// The low-resolution tiles shown until the tiles are drawn: the same single tile.
        /// </summary>
        public TilesVector getThumbsForPage(int rect)
        {
            return getTilesForPage(rect);
        }

        /// <summary>
        /// The selection's boxes on a rectangle, in twips of the rectangle.
        /// </summary>
        public RectFVector getSelectionOverlays(int rect)
        {
            return SelectionRectsOnPage(rect);
        }

        /// <summary>
        /// The boxes of a text range on a rectangle, in twips of the rectangle.
        /// </summary>
        public TextPositionsInfos getTextPositions(int rect, int start, int end)
        {
            TextPositionsInfos infos = new TextPositionsInfos();
            Rect rectTw = PageRectTw(rect);
            foreach (Rect box in RangeRectsTw(start, end).Where(r => r.Y >= rectTw.Y && r.Y < rectTw.Bottom))
            {
                infos.Add(new TextPositionInfo(new Rect(box.X - rectTw.X, box.Y - rectTw.Y, box.Width, box.Height)));
            }
            return infos;
        }

        /// <summary>
        /// A graphic's box in pixels of its rectangle.
        /// </summary>
        public Rect getGraphicRectInRect(Cursor cursor)
        {
            Rect rect = GraphicRectTw(cursor);
            return rect.IsEmpty ? rect : new Rect(rect.X * Scale, rect.Y * Scale, rect.Width * Scale, rect.Height * Scale);
        }

        public TableSelectionInfos getTableSelectionInfosForPage(int rect)
        {
            return TableInfos(rect, PageRectTw(rect).TopLeft);
        }

        /// <summary>
        /// Where the table border under a cursor is, in pixels of its rectangle.
        /// </summary>
        public WBEPoint getSelectedTableBorderPositonInRect(Cursor cursor)
        {
            int page = cursor != null ? cursor.getPageIdx() : 0;
            return TableBorderPosition(cursor, PageRectTw(Math.Max(0, Math.Min(page, getRectsCount() - 1))).TopLeft);
        }

        public float getTableBorderMinMove(Cursor cursor)
        {
            return TableBorderMinMove(cursor);
        }

        public float getTableBorderMaxMove(Cursor cursor)
        {
            return TableBorderMaxMove(cursor);
        }
    }
}
