// Stands in for the native document engine: the web view presentation.
using System;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A story laid out as one long page as wide as the viewport (the web view, and a header,
    /// footer or comment being edited); shown as tiles that its delegate draws.
    /// </summary>
    public partial class WBEWebPresentation : WBEDocPresentation
    {
        private readonly WBEWebPresentationDelegate _delegate;
        private readonly float _padding;

        internal WBEWebPresentation(WBEWordDocument owner, WBEWebPresentationDelegate presentationDelegate, float padding, int dpi, Story story = null)
            : base(owner, story ?? owner.Model.Main, dpi)
        {
            _delegate = presentationDelegate;
            _padding = padding;
        }

        internal override int[] PageStarts()
        {
            return new[] { 0 };
        }

        internal override Rect PageRectTw(int page)
        {
            double width = Math.Max(PageWidthTw, Viewport.Width / Math.Max(Scale, 0.0001f));
            return new Rect(0, 0, width, Layout.Margin * 2 + Story.Paragraphs.Count * Layout.LineHeight);
        }

        public override float wholeWidth()
        {
            return (float)Math.Max(Viewport.Width, PageRectTw(0).Width * Scale);
        }

        public override float wholeHeight()
        {
            return (float)(PageRectTw(0).Height * Scale);
        }

        /// <summary>
        /// Sends the one row, the whole story, and its one sub-tile: the part of it in the
        /// viewport, which the view shows.
        /// </summary>
        internal override void Redraw()
        {
            WBEWebTileInfo row = new WBEWebTileInfo(0, ToPixels(PageRectTw(0)), this);
            Rect visible = Rect.Intersect(row.getRect(), Viewport);
            if (!visible.IsEmpty && visible.Width >= 1 && visible.Height >= 1)
            {
                row.SubTiles.Add(new WBEWebTileInfo(0, visible, this, 0));
            }
            _delegate?.updateTile(row);
            foreach (WBEWebTileInfo tile in row.SubTiles)
            {
                _delegate?.updateTile(tile);
            }
            _delegate?.updateScroll(ScrollChanges());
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

        public Rect getCursorBoxInViewPort(Cursor cursor)
        {
            return CursorBoxInViewport(cursor);
        }

        public Rect getAutoCorrectBoxInViewPort(Cursor cursor, AutoCorrectRulesID autoCorrectRuleId)
        {
            return getSymbolRectInViewportAtCursor(cursor);
        }

        /// <summary>
        /// The selection's boxes on a tile (the web view has one tile: the whole story), in
        /// twips of the tile.
        /// </summary>
        public RectFVector getSelectionRectsForTile(int tileId)
        {
            return SelectionRectsOnPage(0);
        }

        /// <summary>
        /// The tables of the story, with their areas in twips from the viewport's corner.
        /// </summary>
        public TableSelectionInfos getTableSelectionInfos()
        {
            return TableInfos(0, new Point(Viewport.X / Scale, Viewport.Y / Scale));
        }

        /// <summary>
        /// Where the table border under a cursor is, in pixels from the viewport's corner.
        /// </summary>
        public WBEPoint getSelectedTableBorderPositonInViewPort(Cursor cursor)
        {
            return TableBorderPosition(cursor, new Point(Viewport.X / Scale, Viewport.Y / Scale));
        }

        public float getTableBorderMinMove(Cursor cursor)
        {
            return TableBorderMinMove(cursor);
        }

        public float getTableBorderMaxMove(Cursor cursor)
        {
            return TableBorderMaxMove(cursor);
        }

        /// <summary>
        /// Puts a page number at the cursor of the header or footer this presentation edits.
        /// </summary>
        public void insertPageNumber(int startingPageNumber, NumberFormatProperty numberFormat, bool continueFromPrevious)
        {
            Editor.Change("PageNumber", () =>
            {
                int at = Editor.SelectionStart;
                Document.InsertText(Story, at, EditorView.PageNumberChar.ToString());
                NotifyTextInserted(at, 1);
                Editor.Select(at + 1, at + 1);
                Section section = Document.Sections.FirstOrDefault(s => s.Headers.Contains(Story) || s.Footers.Contains(Story)) ?? Document.Sections[0];
                WBEPagesPresentation.SetNumbering(section, startingPageNumber, numberFormat, continueFromPrevious);
            });
        }
    }
}
