// Stands in for the native document engine: where the tables of a presentation are.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Tables in the plain layout: a table spans the text width (or its preferred width) and its
    /// paragraphs' lines, its columns share the width evenly; a row's handle is left of the
    /// table, a column's above it.
    /// </summary>
    public partial class WBEDocPresentation
    {
        /// <summary>The size of a row or column handle, in twips.</summary>
        private const int HandleSize = 300;

        /// <summary>A cell's left (and right) margin, in twips.</summary>
        private const int CellMargin = 108;

        private float TableWidthTw(TableRecord table)
        {
            return table.Props.Get("tableWidth", PageWidthTw - 2 * Layout.Margin);
        }

        /// <summary>
        /// A table paragraph's line in the whole view, in twips (the text width wide), moved by
        /// its table's offset.
        /// </summary>
        private Rect LineRectTw(int paragraph)
        {
            Point top = PositionTw(Story.ParagraphStart(paragraph));
            PropertyStore table = Document.Tables[Story.Paragraphs[paragraph].Cell.TableId].Props;
            return new Rect(top.X + table.Get("offsetX", 0f), top.Y + table.Get("offsetY", 0f), Math.Max(1, PageWidthTw - 2 * Layout.Margin), Layout.LineHeight);
        }

        /// <summary>
        /// The cell of the cursor's paragraph in the whole view, in twips, or an empty rect.
        /// </summary>
        internal Rect CellRectTw(int pos)
        {
            int pi = Story.ParagraphIndexAt(pos);
            TableCellRef cell = Story.Paragraphs[pi].Cell;
            if (cell == null || !Document.Tables.TryGetValue(cell.TableId, out TableRecord table))
            {
                return Rect.Empty;
            }
            List<int> paragraphs = Document.TableGrid(Story, cell.TableId)[cell.Row][cell.Column];
            Rect first = LineRectTw(paragraphs.First());
            Rect last = LineRectTw(paragraphs.Last());
            float columnWidth = TableWidthTw(table) / Math.Max(1, table.Columns);
            return new Rect(first.X + cell.Column * columnWidth, first.Y, columnWidth, last.Bottom - first.Y);
        }

        /// <summary>
        /// The tables of a page (of a presentation that has pages; page 0 for one that has not),
        /// with their areas in twips from <paramref name="origin"/>.
        /// </summary>
        internal TableSelectionInfos TableInfos(int page, Point origin)
        {
            TableSelectionInfos infos = new TableSelectionInfos();
            int[] starts = PageStarts();
            int firstParagraph = page < starts.Length ? starts[page] : int.MaxValue;
            int lastParagraph = page + 1 < starts.Length ? starts[page + 1] - 1 : Story.Paragraphs.Count - 1;
            foreach (int tableId in Story.Paragraphs.Where(p => p.Cell != null).Select(p => p.Cell.TableId).Distinct().ToList())
            {
                if (!Document.Tables.TryGetValue(tableId, out TableRecord table))
                {
                    continue;
                }
                List<int> paragraphs = Document.TableParagraphs(Story, tableId);
                List<int> shown = paragraphs.Where(i => i >= firstParagraph && i <= lastParagraph).ToList();
                if (shown.Count == 0)
                {
                    continue;
                }
                infos.Add(TableInfo(table, paragraphs, shown, origin));
            }
            return infos;
        }

        private TableSelectionInfo TableInfo(TableRecord table, List<int> paragraphs, List<int> shown, Point origin)
        {
            Tuple<int, int> range = Document.TableRange(Story, table.Id);
            Rect top = LineRectTw(shown.First());
            Rect bottom = LineRectTw(shown.Last());
            float width = TableWidthTw(table);
            float columnWidth = width / Math.Max(1, table.Columns);
            Rect tableRect = new Rect(top.X, top.Y, width, bottom.Bottom - top.Y);
            List<List<List<int>>> grid = Document.TableGrid(Story, table.Id);

            TableCellSelectionSegments cells = new TableCellSelectionSegments();
            TableSelectionSegments rows = new TableSelectionSegments();
            TableSelectionSegments columns = new TableSelectionSegments();
            for (int r = 0; r < table.Rows; r++)
            {
                List<int> rowParagraphs = grid[r].SelectMany(c => c).Where(shown.Contains).ToList();
                if (rowParagraphs.Count == 0)
                {
                    continue;
                }
                Rect rowTop = LineRectTw(rowParagraphs.Min());
                Rect rowBottom = LineRectTw(rowParagraphs.Max());
                rows.Add(new TableSelectionSegment(RangeOf(rowParagraphs), Area(new Rect(tableRect.X - HandleSize, rowTop.Y, HandleSize, rowBottom.Bottom - rowTop.Y), origin)));
                for (int c = 0; c < table.Columns; c++)
                {
                    List<int> cell = grid[r][c].Where(shown.Contains).ToList();
                    if (cell.Count == 0)
                    {
                        continue;
                    }
                    Rect cellTop = LineRectTw(cell.First());
                    Rect cellBottom = LineRectTw(cell.Last());
                    Rect area = new Rect(tableRect.X + c * columnWidth, cellTop.Y, columnWidth, cellBottom.Bottom - cellTop.Y);
                    cells.Add(new CellSelectionSegment(RangeOf(cell), Area(area, origin), new Twips(CellMargin)));
                }
            }
            for (int c = 0; c < table.Columns; c++)
            {
                List<int> columnParagraphs = Enumerable.Range(0, table.Rows).SelectMany(r => grid[r][c]).ToList();
                Rect area = new Rect(tableRect.X + c * columnWidth, tableRect.Y - HandleSize, columnWidth, HandleSize);
                columns.Add(new TableSelectionSegment(RangeOf(columnParagraphs), Area(area, origin)));
            }
            float pageTextWidth = PageWidthTw - 2 * Layout.Margin;
            return new TableSelectionInfo(new TDTextRange(range.Item1, range.Item2), 1, Area(tableRect, origin), cells, rows, columns,
                shown.First() == paragraphs.First(), shown.Last() == paragraphs.Last(),
                new TwipsSize(new Twips(table.Columns * 144), new Twips(table.Rows * Layout.LineHeight)),
                new TwipsSize(new Twips((int)Math.Max(pageTextWidth, width)), new Twips((int)(PageHeightTw - 2 * Layout.Margin))));
        }

        private TDTextRange RangeOf(List<int> paragraphs)
        {
            if (paragraphs.Count == 0)
            {
                return new TDTextRange();
            }
            return new TDTextRange(Story.ParagraphStart(paragraphs.Min()), Story.ParagraphEnd(paragraphs.Max()));
        }

        private static TwipsRect Area(Rect rect, Point origin)
        {
            return new TwipsRect((int)(rect.X - origin.X), (int)(rect.Y - origin.Y), (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// Tables in the text can be moved by their handle only when they float.
        /// </summary>
        public bool canMoveTable()
        {
            TableCellRef cell = Story.Paragraphs[Story.ParagraphIndexAt(Editor.Active)].Cell;
            return cell != null && Document.Tables.TryGetValue(cell.TableId, out TableRecord table) && table.Props.Get("floating", false);
        }

        public bool canMoveTableByOffset(WBEPoint position, WBEPoint delta)
        {
            return canMoveTable();
        }

        /// <summary>
        /// Moves a floating table by an offset (pixels): kept as its position from the text.
        /// </summary>
        public void moveTableByOffset(TDTextRange tableRange, int tableLevel, WBEPoint position, WBEPoint delta)
        {
            if (tableRange == null || tableRange.isInvalid())
            {
                return;
            }
            TableCellRef cell = Story.Paragraphs[Story.ParagraphIndexAt(tableRange.getStartPosition())].Cell;
            if (cell == null || !Document.Tables.TryGetValue(cell.TableId, out TableRecord table))
            {
                return;
            }
            Editor.Change("MoveTable", () =>
            {
                TableRecord live = Document.Tables[table.Id];
                live.Props.Set("offsetX", live.Props.Get("offsetX", 0f) + (float)Math.Round(delta.x() / Scale));
                live.Props.Set("offsetY", live.Props.Get("offsetY", 0f) + (float)Math.Round(delta.y() / Scale));
            });
        }

        /// <summary>
        /// The cell of a cursor in the viewport, in pixels (empty outside tables).
        /// </summary>
        public Rect getCursorCellBoxInViewPort(Cursor cursor)
        {
            Rect cell = CellRectTw(cursor?.getTextPos() ?? Editor.Active);
            if (cell.IsEmpty)
            {
                return cell;
            }
            Rect pixels = ToPixels(cell);
            pixels.Offset(-Viewport.X, -Viewport.Y);
            return pixels;
        }

        public int getCursorCellBoxLeftMarginTw(Cursor cursor)
        {
            return CellMargin;
        }

        public int getCursorCellBoxRightMarginTw(Cursor cursor)
        {
            return CellMargin;
        }

        public int getCursorCellBoxTopMarginTw(Cursor cursor)
        {
            return 0;
        }

        public int getCursorCellBoxBottomMarginTw(Cursor cursor)
        {
            return 0;
        }

        /// <summary>
        /// The borders between the columns of the cursor's table (for the horizontal ruler):
        /// positions in twips of the page, each movable up to its neighbours.
        /// </summary>
        public TableBorderInfoVector getCursorTableColumnsBorderInfo(Cursor cursor)
        {
            TableBorderInfoVector result = new TableBorderInfoVector();
            int pos = cursor?.getTextPos() ?? Editor.Active;
            TableCellRef cell = Story.Paragraphs[Story.ParagraphIndexAt(pos)].Cell;
            if (cell == null || !Document.Tables.TryGetValue(cell.TableId, out TableRecord table))
            {
                return result;
            }
            float columnWidth = TableWidthTw(table) / Math.Max(1, table.Columns);
            for (int c = 0; c <= table.Columns; c++)
            {
                float x = Layout.Margin + table.Props.Get("offsetX", 0f) + c * columnWidth;
                result.Add(new TableBorderInfo(new Border(), x, 0, c == 0 ? x : columnWidth, c == table.Columns ? PageWidthTw - x : columnWidth));
            }
            return result;
        }

        /// <summary>
        /// The borders between the rows of the cursor's table (for the vertical ruler), in twips
        /// of the page.
        /// </summary>
        public TableBorderInfoVector getCursorTableRowsBorderInfo(Cursor cursor)
        {
            TableBorderInfoVector result = new TableBorderInfoVector();
            int pos = cursor?.getTextPos() ?? Editor.Active;
            TableCellRef cell = Story.Paragraphs[Story.ParagraphIndexAt(pos)].Cell;
            if (cell == null || !Document.Tables.ContainsKey(cell.TableId))
            {
                return result;
            }
            List<List<List<int>>> grid = Document.TableGrid(Story, cell.TableId);
            int page = PageOfParagraph(Story.ParagraphIndexAt(pos));
            double pageTop = PageRectTw(page).Y;
            foreach (List<List<int>> row in grid)
            {
                List<int> paragraphs = row.SelectMany(c => c).ToList();
                if (paragraphs.Count == 0)
                {
                    continue;
                }
                Rect line = LineRectTw(paragraphs.Max());
                result.Add(new TableBorderInfo(new Border(), 0, (float)(line.Bottom - pageTop), Layout.LineHeight, Layout.LineHeight));
            }
            return result;
        }

        /// <summary>
        /// Where the table border under a cursor is (pixels, from the rectangle's corner).
        /// </summary>
        internal WBEPoint TableBorderPosition(Cursor cursor, Point origin)
        {
            Rect cell = CellRectTw(cursor?.getTextPos() ?? Editor.Active);
            if (cell.IsEmpty)
            {
                return new WBEPoint(-1, -1);
            }
            bool horizontal = cursor != null && cursor.isTableBorderHitAndHorizontal();
            Point border = horizontal ? cell.BottomLeft : cell.TopRight;
            return new WBEPoint((float)((border.X - origin.X) * Scale), (float)((border.Y - origin.Y) * Scale));
        }

        /// <summary>
        /// How far (pixels) the border under a cursor may move back: to its cell's start; -1
        /// outside tables.
        /// </summary>
        internal float TableBorderMinMove(Cursor cursor)
        {
            Rect cell = CellRectTw(cursor?.getTextPos() ?? Editor.Active);
            if (cell.IsEmpty)
            {
                return -1;
            }
            bool horizontal = cursor != null && cursor.isTableBorderHitAndHorizontal();
            return (float)((horizontal ? cell.Height - Layout.LineHeight : cell.Width - 144) * Scale);
        }

        /// <summary>
        /// How far (pixels) the border under a cursor may move on: to the page's text edge; -1
        /// outside tables.
        /// </summary>
        internal float TableBorderMaxMove(Cursor cursor)
        {
            Rect cell = CellRectTw(cursor?.getTextPos() ?? Editor.Active);
            if (cell.IsEmpty)
            {
                return -1;
            }
            bool horizontal = cursor != null && cursor.isTableBorderHitAndHorizontal();
            Rect page = PageRectTw(PageOfParagraph(Story.ParagraphIndexAt(cursor?.getTextPos() ?? Editor.Active)));
            return (float)((horizontal ? page.Bottom - Layout.Margin - cell.Bottom : page.Right - Layout.Margin - cell.Right) * Scale);
        }
    }
}
