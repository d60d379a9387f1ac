// Stands in for the native document engine: the table edits of an editor view.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    public partial class EditorView
    {
        /// <summary>The most cells a split makes in either direction.</summary>
        private const int MaxSplit = 63;

        private Cursor _tableResizeCursor;

        /// <summary>
        /// The cell of the paragraph at the cursor, or null outside tables.
        /// </summary>
        private TableCellRef CursorCell => Story.Paragraphs[Story.ParagraphIndexAt(Active)].Cell;

        /// <summary>
        /// The table of the cursor and the block of its cells between the cells at the selection's
        /// two ends (rows and columns), or false outside tables.
        /// </summary>
        private bool SelectedBlock(out int tableId, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn)
        {
            tableId = firstRow = firstColumn = lastRow = lastColumn = -1;
            TableCellRef cursor = CursorCell ?? Story.Paragraphs[Story.ParagraphIndexAt(SelectionStart)].Cell;
            if (cursor == null || !Document.Tables.ContainsKey(cursor.TableId))
            {
                return false;
            }
            tableId = cursor.TableId;
            List<TableCellRef> cells = new[] { SelectionStart, SelectionEnd }.Select(pos => Story.Paragraphs[Story.ParagraphIndexAt(pos)].Cell)
                .Where(c => c != null && c.TableId == cursor.TableId).ToList();
            firstRow = cells.Min(c => c.Row);
            lastRow = cells.Max(c => c.Row);
            firstColumn = cells.Min(c => c.Column);
            lastColumn = cells.Max(c => c.Column);
            return true;
        }

        /// <summary>
        /// Puts the cursor at the start of a cell.
        /// </summary>
        private void GoToCell(int tableId, int row, int column)
        {
            if (!Document.Tables.TryGetValue(tableId, out TableRecord table))
            {
                return;
            }
            List<List<List<int>>> grid = Document.TableGrid(Story, tableId);
            row = Math.Max(0, Math.Min(row, table.Rows - 1));
            column = Math.Max(0, Math.Min(column, table.Columns - 1));
            List<int> cell = grid[row][column];
            if (cell.Count > 0)
            {
                int pos = Story.ParagraphStart(cell[0]);
                Select(pos, pos);
            }
        }

        /// <summary>
        /// Empties the cells of the selected block; the cursor goes to its first cell.
        /// </summary>
        private void ClearSelectedCells()
        {
            SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn);
            Change("Delete", () =>
            {
                foreach (int pi in Enumerable.Reverse(Document.TableParagraphs(Story, id)))
                {
                    TableCellRef cell = Story.Paragraphs[pi].Cell;
                    if (cell.Row >= firstRow && cell.Row <= lastRow && cell.Column >= firstColumn && cell.Column <= lastColumn && Story.Paragraphs[pi].Length > 0)
                    {
                        ReplaceRange(Story.ParagraphStart(pi), Story.ParagraphEnd(pi), "");
                    }
                }
                GoToCell(id, firstRow, firstColumn);
            });
        }

        /// <summary>
        /// Inserts a table of empty cells at the cursor (a paragraph of text is split there) and
        /// puts the cursor in its first cell.
        /// </summary>
        public void insertTable(int rows, int columns)
        {
            Change("InsertTable", () =>
            {
                ReplaceRange(SelectionStart, SelectionEnd, "");
                int pi = Story.ParagraphIndexAt(Active);
                int offset = Active - Story.ParagraphStart(pi);
                if (Story.Paragraphs[pi].Cell != null)
                {
                    return;
                }
                if (offset > 0)
                {
                    Document.InsertText(Story, Active, Story.ParagraphMark.ToString());
                    Presentation?.NotifyTextInserted(Active, 1);
                    pi++;
                }
                int id = Document.CreateTable(Story, pi, rows, columns);
                Presentation?.NotifyTextInserted(Story.ParagraphStart(pi), Document.TableParagraphs(Story, id).Count);
                GoToCell(id, 0, 0);
            });
            DocumentOwner?.RecordRepeat(editor => editor.insertTable(rows, columns));
        }

        /// <summary>
        /// Inserts as many rows as the selection covers, above or below it.
        /// </summary>
        public void insertTableRows(bool above)
        {
            if (!SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn))
            {
                return;
            }
            Change("InsertRows", () =>
            {
                int count = lastRow - firstRow + 1;
                Notifying(() => Document.InsertTableRows(Story, id, above ? firstRow : lastRow + 1, count));
                GoToCell(id, above ? firstRow : lastRow + 1, firstColumn);
            });
        }

        /// <summary>
        /// Inserts as many columns as the selection covers, left or right of it.
        /// </summary>
        public void insertTableColumns(bool left)
        {
            if (!SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn))
            {
                return;
            }
            Change("InsertColumns", () =>
            {
                int count = lastColumn - firstColumn + 1;
                Notifying(() => Document.InsertTableColumns(Story, id, left ? firstColumn : lastColumn + 1, count));
                GoToCell(id, firstRow, left ? firstColumn : lastColumn + 1);
            });
        }

        public void deleteTableRow()
        {
            if (SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn))
            {
                Change("DeleteRows", () =>
                {
                    Notifying(() => Document.DeleteTableRows(Story, id, firstRow, lastRow));
                    GoToCell(id, firstRow, firstColumn);
                });
            }
        }

        public void deleteTableColumn()
        {
            if (SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn))
            {
                Change("DeleteColumns", () =>
                {
                    Notifying(() => Document.DeleteTableColumns(Story, id, firstColumn, lastColumn));
                    GoToCell(id, firstRow, firstColumn);
                });
            }
        }

        /// <summary>
        /// Deletes the selected cells, the cells to their right moving left (whole columns here:
        /// the grid stays regular).
        /// </summary>
        public void deleteTableCells()
        {
            deleteTableColumn();
        }

        /// <summary>
        /// Deletes the selected cells, the cells below moving up (whole rows here: the grid
        /// stays regular).
        /// </summary>
        public void deleteTableCellsShiftUp()
        {
            deleteTableRow();
        }

        public void deleteTable()
        {
            if (SelectedBlock(out int id, out _, out _, out _, out _))
            {
                Change("DeleteTable", () =>
                {
                    int start = Story.ParagraphStart(Document.TableParagraphs(Story, id).First());
                    Notifying(() => Document.DeleteTable(Story, id));
                    Select(start, start);
                });
            }
        }

        public bool canMergeTableCells()
        {
            return SelectedBlock(out _, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn)
                && (lastRow > firstRow || lastColumn > firstColumn);
        }

        public void mergeTableCells()
        {
            if (SelectedBlock(out int id, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn) && (lastRow > firstRow || lastColumn > firstColumn))
            {
                Change("MergeCells", () =>
                {
                    Notifying(() => Document.MergeTableCells(Story, id, firstRow, firstColumn, lastRow, lastColumn));
                    GoToCell(id, firstRow, firstColumn);
                });
            }
        }

        public bool canSplitTableCell()
        {
            return CursorCell != null;
        }

        public int getMaxSplitColumns()
        {
            return MaxSplit;
        }

        public int getMaxSplitRows()
        {
            return MaxSplit;
        }

        /// <summary>
        /// The number the rows of a split must divide: the rows of a merged cell being split, 0
        /// when any number will do.
        /// </summary>
        public int getSplitRowsRequiredDivident()
        {
            int span = Story.Paragraphs[Story.ParagraphIndexAt(Active)].Props.Get("mergeSpan", 0);
            return span / 10000 > 1 ? span / 10000 : 0;
        }

        /// <summary>
        /// Splits the cell at the cursor into rows and columns. A merged cell's merge is undone
        /// over its block first and the block is shared out among the new cells (merged again
        /// where one covers more than a grid cell); rows and columns are added only for what the
        /// block does not cover (the grid stays regular: they go through the whole table).
        /// </summary>
        public void splitTableCell(int rows, int columns)
        {
            TableCellRef cell = CursorCell;
            if (cell == null || (rows <= 1 && columns <= 1))
            {
                return;
            }
            int span = Story.Paragraphs[Story.ParagraphIndexAt(Active)].Props.Get("mergeSpan", 10001);
            int spanRows = span / 10000, spanColumns = span % 10000;
            Change("SplitCell", () => Notifying(() =>
            {
                foreach (int i in Document.TableParagraphs(Story, cell.TableId))
                {
                    TableCellRef at = Story.Paragraphs[i].Cell;
                    if (at.Row >= cell.Row && at.Row < cell.Row + spanRows && at.Column >= cell.Column && at.Column < cell.Column + spanColumns)
                    {
                        Story.Paragraphs[i].Props.Set("mergeSpan", null);
                        Story.Paragraphs[i].Props.Set("mergedInto", null);
                    }
                }
                if (columns > spanColumns)
                {
                    Document.InsertTableColumns(Story, cell.TableId, cell.Column + spanColumns, columns - spanColumns);
                }
                if (rows > spanRows)
                {
                    Document.InsertTableRows(Story, cell.TableId, cell.Row + spanRows, rows - spanRows);
                }
                int height = Math.Max(rows, spanRows), width = Math.Max(columns, spanColumns);
                for (int r = 0; r < rows; r++)
                {
                    for (int c = 0; c < columns; c++)
                    {
                        int top = cell.Row + r * height / rows, bottom = cell.Row + (r + 1) * height / rows - 1;
                        int left = cell.Column + c * width / columns, right = cell.Column + (c + 1) * width / columns - 1;
                        if (bottom > top || right > left)
                        {
                            Document.MergeTableCells(Story, cell.TableId, top, left, bottom, right);
                        }
                    }
                }
                GoToCell(cell.TableId, cell.Row, cell.Column);
            }));
        }

        /// <summary>
        /// True when the selection covers more than one cell.
        /// </summary>
        public bool isCellSelection()
        {
            return SelectedBlock(out _, out int firstRow, out int firstColumn, out int lastRow, out int lastColumn)
                && SelectionEnd > SelectionStart && (lastRow > firstRow || lastColumn > firstColumn);
        }

        public bool isSelectionInSingleTable()
        {
            List<TableCellRef> cells = Story.ParagraphsIn(SelectionStart, SelectionEnd).Select(i => Story.Paragraphs[i].Cell).ToList();
            return cells.All(c => c != null) && cells.Select(c => c.TableId).Distinct().Count() == 1;
        }

        private TableRecord CursorTable => CursorCell != null && Document.Tables.TryGetValue(CursorCell.TableId, out TableRecord table) ? table : null;

        public bool isSelectedTableFloating()
        {
            return CursorTable?.Props.Get("floating", false) == true;
        }

        public void makeSelectedTableFloating()
        {
            SetTableFloating(true);
        }

        public void makeSelectedTableInline()
        {
            SetTableFloating(false);
        }

        public bool canMakeSelectedTableInline()
        {
            return isSelectedTableFloating();
        }

        private void SetTableFloating(bool floating)
        {
            TableRecord table = CursorTable;
            if (table != null)
            {
                Change("TableWrap", () =>
                {
                    Document.Tables[table.Id].Props.Set("floating", floating ? (object)true : null);
                    // An inline table goes back into the text, where no move offset applies.
                    if (!floating)
                    {
                        Document.Tables[table.Id].Props.Set("offsetX", null);
                        Document.Tables[table.Id].Props.Set("offsetY", null);
                    }
                });
            }
        }

        /// <summary>
        /// The range and level (1) of the table at the selection; an invalid range outside tables.
        /// </summary>
        public TableRangeAndLevel getTableTextRangeAndLevelForCurrentSelection()
        {
            TableCellRef cell = CursorCell;
            if (cell == null)
            {
                return new TableRangeAndLevel(new TDTextRange(), 0);
            }
            Tuple<int, int> range = Document.TableRange(Story, cell.TableId);
            return new TableRangeAndLevel(new TDTextRange(range.Item1, range.Item2), 1);
        }

        /// <summary>
        /// Shades the selected tables in a colour.
        /// </summary>
        public void applyShadeColorTransaction(EditColor color)
        {
            SetTableShading(color);
        }

        /// <summary>
        /// Takes the shading of the selected tables away (automatic).
        /// </summary>
        public void applyShadeAutoColorTransaction()
        {
            SetTableShading(null);
        }

        private void SetTableShading(EditColor color)
        {
            List<TableRecord> tables = SelectedTables();
            if (tables.Count > 0)
            {
                Change("Shading", () =>
                {
                    foreach (TableRecord table in tables)
                    {
                        Document.Tables[table.Id].Props.Set("tableShading", color);
                    }
                });
            }
        }

        /// <summary>
        /// Changes a table's width and height by a delta (twips), kept as its preferred size.
        /// </summary>
        public void resizeTable(int tableStart, int tableLevel, Twips deltaWidth, Twips deltaHeight)
        {
            TableCellRef cell = Story.Paragraphs[Story.ParagraphIndexAt(tableStart)].Cell;
            if (cell == null || !Document.Tables.TryGetValue(cell.TableId, out TableRecord table))
            {
                return;
            }
            Change("ResizeTable", () =>
            {
                TableRecord live = Document.Tables[table.Id];
                float width = live.Props.Get("tableWidth", TextDocument.PageWidth - 2 * Layout.Margin);
                float height = live.Props.Get("tableHeight", (float)(live.Rows * Layout.LineHeight));
                live.Props.Set("tableWidth", Math.Max(live.Columns * 144f, width + (deltaWidth?.Value ?? 0)));
                live.Props.Set("tableHeight", Math.Max(live.Rows * (float)Layout.LineHeight, height + (deltaHeight?.Value ?? 0)));
            });
        }

        /// <summary>
        /// Starts dragging the table border under a cursor (see tableResizeBorder).
        /// </summary>
        public void startTableResize(Cursor cursor)
        {
            _tableResizeCursor = cursor;
        }

        /// <summary>
        /// Ends a border drag: the table under the drag's cursor changes its width by the delta
        /// (twips) for a column border, or its height for a row border.
        /// </summary>
        public void endTableResize(float deltaTw)
        {
            Cursor cursor = _tableResizeCursor;
            _tableResizeCursor = null;
            if (cursor != null && cursor.isTableBorderHit())
            {
                bool horizontal = cursor.isTableBorderHitAndHorizontal();
                resizeTable(cursor.getTextPos(), 1, new Twips(horizontal ? 0 : (int)deltaTw), new Twips(horizontal ? (int)deltaTw : 0));
            }
        }

        /// <summary>
        /// Moves one of the borders the rulers show by a delta (twips).
        /// </summary>
        public void tableResizeBorder(TableBorderInfo border, float deltaTw)
        {
            if (border == null || CursorCell == null)
            {
                return;
            }
            bool column = border._borderY == 0;
            resizeTable(Active, 1, new Twips(column ? (int)deltaTw : 0), new Twips(column ? 0 : (int)deltaTw));
        }
    }
}
