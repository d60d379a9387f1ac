// Stands in for the native document engine: where a paragraph sits in a table.
namespace quarefen.wordbe.Model
{
    /// <summary>
    /// A paragraph's place in a table: the table's id and the cell's row and column. The table's
    /// own properties are in <see cref="TextDocument.Tables"/> under that id.
    /// </summary>
    internal sealed class TableCellRef
    {
        public int TableId;
        public int Row;
        public int Column;

        public TableCellRef(int tableId, int row, int column)
        {
            TableId = tableId;
            Row = row;
            Column = column;
        }
    }
}
