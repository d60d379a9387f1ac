// Stands in for the native document engine: the structure of the tables of a story.
using System;
using System.Collections.Generic;
using System.Linq;

namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A table is a run of paragraphs, one (or more) per cell, row after row; each names its
    /// table, row and column in its Cell. The edits here go through InsertText and DeleteText so
    /// the records follow, and renumber the cells afterwards. Callers wrap them in a change.
    /// </summary>
    internal sealed partial class TextDocument
    {
        /// <summary>
        /// The indexes of a table's paragraphs, in order.
        /// </summary>
        public List<int> TableParagraphs(Story story, int tableId)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < story.Paragraphs.Count; i++)
            {
                if (story.Paragraphs[i].Cell?.TableId == tableId)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        /// <summary>
        /// The text range of a table: from its first cell to the end of its last cell's text (a
        /// selection of it ends in the table).
        /// </summary>
        public Tuple<int, int> TableRange(Story story, int tableId)
        {
            List<int> paragraphs = TableParagraphs(story, tableId);
            if (paragraphs.Count == 0)
            {
                return Tuple.Create(-1, -1);
            }
            return Tuple.Create(story.ParagraphStart(paragraphs[0]), story.ParagraphEnd(paragraphs[paragraphs.Count - 1]));
        }

        /// <summary>
        /// Makes a table of empty cells before paragraph <paramref name="at"/>; answers its id.
        /// </summary>
        public int CreateTable(Story story, int at, int rows, int columns)
        {
            rows = Math.Max(1, rows);
            columns = Math.Max(1, columns);
            TableRecord table = new TableRecord { Id = NextId(), Rows = rows, Columns = columns };
            Tables[table.Id] = table;
            InsertEmptyParagraphs(story, at, rows * columns);
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    story.Paragraphs[at + r * columns + c].Cell = new TableCellRef(table.Id, r, c);
                }
            }
            return table.Id;
        }

        /// <summary>
        /// Inserts empty paragraphs before paragraph <paramref name="at"/> (they take its
        /// paragraph properties, or those of the table cell before it when it is the paragraph
        /// after a table; no cell and no merge).
        /// </summary>
        private void InsertEmptyParagraphs(Story story, int at, int count)
        {
            if (count <= 0)
            {
                return;
            }
            PropertyStore cellProps = at > 0 && story.Paragraphs[at].Cell == null && story.Paragraphs[at - 1].Cell != null ? story.Paragraphs[at - 1].Props : null;
            InsertText(story, story.ParagraphStart(at), new string(Story.ParagraphMark, count));
            for (int i = at; i < at + count; i++)
            {
                story.Paragraphs[i].Props = cellProps?.Clone() ?? story.Paragraphs[i].Props;
                story.Paragraphs[i].Cell = null;
                story.Paragraphs[i].EndsSection = false;
                story.Paragraphs[i].Props.Remove("mergeSpan");
                story.Paragraphs[i].Props.Remove("mergedInto");
            }
        }

        /// <summary>
        /// Removes the paragraphs <paramref name="first"/> to <paramref name="last"/> with their
        /// marks (and the inline graphics they hold); the paragraph after them keeps its own
        /// properties.
        /// </summary>
        public void RemoveParagraphs(Story story, int first, int last)
        {
            if (last < first)
            {
                return;
            }
            if (first > 0)
            {
                bool endsSection = story.Paragraphs[first - 1].EndsSection;
                DeleteText(story, story.ParagraphEnd(first - 1), story.ParagraphEnd(last));
                story.Paragraphs[first - 1].EndsSection = endsSection;
                Graphics.RemoveAll(g => EditorView.IsInline(g) && g.End <= g.Start);
                return;
            }
            Paragraph next = story.Paragraphs[last + 1];
            PropertyStore props = next.Props;
            TableCellRef cell = next.Cell;
            bool ends = next.EndsSection;
            DeleteText(story, 0, story.ParagraphStart(last + 1));
            story.Paragraphs[0].Props = props;
            story.Paragraphs[0].Cell = cell;
            story.Paragraphs[0].EndsSection = ends;
            Graphics.RemoveAll(g => EditorView.IsInline(g) && g.End <= g.Start);
        }

        /// <summary>
        /// The paragraph indexes of each row and column: cells[row][column] lists its paragraphs.
        /// </summary>
        public List<List<List<int>>> TableGrid(Story story, int tableId)
        {
            TableRecord table = Tables[tableId];
            List<List<List<int>>> grid = new List<List<List<int>>>();
            for (int r = 0; r < table.Rows; r++)
            {
                grid.Add(Enumerable.Range(0, table.Columns).Select(c => new List<int>()).ToList());
            }
            foreach (int i in TableParagraphs(story, tableId))
            {
                TableCellRef cell = story.Paragraphs[i].Cell;
                if (cell.Row < table.Rows && cell.Column < table.Columns)
                {
                    grid[cell.Row][cell.Column].Add(i);
                }
            }
            return grid;
        }

        /// <summary>
        /// Inserts <paramref name="count"/> empty rows before row <paramref name="row"/> (or after
        /// the last row when it equals the row count).
        /// </summary>
        public void InsertTableRows(Story story, int tableId, int row, int count)
        {
            TableRecord table = Tables[tableId];
            List<int> paragraphs = TableParagraphs(story, tableId);
            List<List<List<int>>> grid = TableGrid(story, tableId);
            int at = row < table.Rows ? grid[row][0].DefaultIfEmpty(paragraphs[0]).First() : paragraphs[paragraphs.Count - 1] + 1;
            int[] oldRows = paragraphs.Select(i => story.Paragraphs[i].Cell.Row).ToArray();
            int[] oldColumns = paragraphs.Select(i => story.Paragraphs[i].Cell.Column).ToArray();
            InsertEmptyParagraphs(story, at, count * table.Columns);
            for (int k = 0; k < count * table.Columns; k++)
            {
                story.Paragraphs[at + k].Cell = new TableCellRef(tableId, row + k / table.Columns, k % table.Columns);
            }
            for (int n = 0; n < paragraphs.Count; n++)
            {
                int index = paragraphs[n] >= at ? paragraphs[n] + count * table.Columns : paragraphs[n];
                int newRow = oldRows[n] >= row ? oldRows[n] + count : oldRows[n];
                story.Paragraphs[index].Cell = new TableCellRef(tableId, newRow, oldColumns[n]);
            }
            table.Rows += count;
        }

        /// <summary>
        /// Inserts <paramref name="count"/> empty columns before column <paramref name="column"/>
        /// (or after the last one when it equals the column count), in every row.
        /// </summary>
        public void InsertTableColumns(Story story, int tableId, int column, int count)
        {
            TableRecord table = Tables[tableId];
            for (int r = table.Rows - 1; r >= 0; r--)
            {
                List<List<List<int>>> grid = TableGrid(story, tableId);
                int at = column < table.Columns ? grid[r][column].First() : grid[r][table.Columns - 1].Last() + 1;
                List<int> rowParagraphs = grid[r].SelectMany(c => c).ToList();
                InsertEmptyParagraphs(story, at, count);
                for (int k = 0; k < count; k++)
                {
                    story.Paragraphs[at + k].Cell = new TableCellRef(tableId, r, column + k);
                }
                foreach (int i in rowParagraphs)
                {
                    int index = i >= at ? i + count : i;
                    TableCellRef cell = story.Paragraphs[index].Cell;
                    story.Paragraphs[index].Cell = new TableCellRef(tableId, r, cell.Column >= column ? cell.Column + count : cell.Column);
                }
            }
            table.Columns += count;
        }

        /// <summary>
        /// Deletes rows <paramref name="first"/> to <paramref name="last"/>; a table left without
        /// rows is deleted.
        /// </summary>
        public void DeleteTableRows(Story story, int tableId, int first, int last)
        {
            TableRecord table = Tables[tableId];
            if (first <= 0 && last >= table.Rows - 1)
            {
                DeleteTable(story, tableId);
                return;
            }
            List<int> doomed = TableParagraphs(story, tableId).Where(i => story.Paragraphs[i].Cell.Row >= first && story.Paragraphs[i].Cell.Row <= last).ToList();
            RemoveParagraphs(story, doomed.First(), doomed.Last());
            int removed = last - first + 1;
            foreach (int i in TableParagraphs(story, tableId))
            {
                TableCellRef cell = story.Paragraphs[i].Cell;
                if (cell.Row > last)
                {
                    story.Paragraphs[i].Cell = new TableCellRef(tableId, cell.Row - removed, cell.Column);
                }
            }
            table.Rows -= removed;
        }

        /// <summary>
        /// Deletes columns <paramref name="first"/> to <paramref name="last"/> in every row; a
        /// table left without columns is deleted.
        /// </summary>
        public void DeleteTableColumns(Story story, int tableId, int first, int last)
        {
            TableRecord table = Tables[tableId];
            if (first <= 0 && last >= table.Columns - 1)
            {
                DeleteTable(story, tableId);
                return;
            }
            for (int r = table.Rows - 1; r >= 0; r--)
            {
                List<int> doomed = TableParagraphs(story, tableId).Where(i => story.Paragraphs[i].Cell.Row == r
                    && story.Paragraphs[i].Cell.Column >= first && story.Paragraphs[i].Cell.Column <= last).ToList();
                if (doomed.Count > 0)
                {
                    RemoveParagraphs(story, doomed.First(), doomed.Last());
                }
            }
            int removed = last - first + 1;
            foreach (int i in TableParagraphs(story, tableId))
            {
                TableCellRef cell = story.Paragraphs[i].Cell;
                if (cell.Column > last)
                {
                    story.Paragraphs[i].Cell = new TableCellRef(tableId, cell.Row, cell.Column - removed);
                }
            }
            table.Columns -= removed;
        }

        public void DeleteTable(Story story, int tableId)
        {
            List<int> paragraphs = TableParagraphs(story, tableId);
            if (paragraphs.Count > 0)
            {
                RemoveParagraphs(story, paragraphs.First(), paragraphs.Last());
            }
            Tables.Remove(tableId);
        }

        /// <summary>
        /// Merges a block of cells into its first one: their text moves there in order (one paragraph
        /// each), with the bookmarks, comments and inline graphics in it, and the others are marked
        /// as covered by it.
        /// </summary>
        public void MergeTableCells(Story story, int tableId, int firstRow, int firstColumn, int lastRow, int lastColumn)
        {
            List<List<List<int>>> grid = TableGrid(story, tableId);
            List<int> target = grid[firstRow][firstColumn];
            int targetLast = target.Last();
            for (int r = lastRow; r >= firstRow; r--)
            {
                for (int c = lastColumn; c >= firstColumn; c--)
                {
                    if (r == firstRow && c == firstColumn)
                    {
                        continue;
                    }
                    List<int> cell = grid[r][c];
                    string text = string.Join("\r", cell.Select(i => story.Paragraphs[i].Text)).Trim('\r');
                    int start = story.ParagraphStart(cell.First());
                    int end = story.ParagraphEnd(cell.Last());
                    int lead = story.GetText(start, end).TakeWhile(ch => ch == '\r').Count();
                    List<RangeRecord> moved = story == Main ? Records.Where(x => x.Start >= start && x.End <= end).ToList() : new List<RangeRecord>();
                    List<int[]> offsets = moved.Select(x => new[] { x.Start - start - lead, x.End - start - lead }).ToList();
                    if (end > start)
                    {
                        DeleteText(story, start, end);
                    }
                    foreach (int i in cell)
                    {
                        story.Paragraphs[i].Props.Set("mergedInto", firstRow * 10000 + firstColumn);
                    }
                    if (text.Length > 0)
                    {
                        int after = story.ParagraphEnd(targetLast);
                        InsertText(story, after, "\r" + text);
                        for (int k = 0; k < moved.Count; k++)
                        {
                            moved[k].Start = after + 1 + Math.Max(0, Math.Min(text.Length, offsets[k][0]));
                            moved[k].End = after + 1 + Math.Max(0, Math.Min(text.Length, offsets[k][1]));
                        }
                        grid = TableGrid(story, tableId);
                        target = grid[firstRow][firstColumn];
                    }
                }
            }
            foreach (int i in target)
            {
                story.Paragraphs[i].Props.Set("mergeSpan", (lastRow - firstRow + 1) * 10000 + (lastColumn - firstColumn + 1));
            }
        }
    }
}
