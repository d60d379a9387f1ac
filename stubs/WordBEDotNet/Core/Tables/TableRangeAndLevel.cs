// Stands in for the native document engine: the range and nesting level of a table.
namespace quarefen.wordbe
{
    /// <summary>
    /// A table's text range (first) and nesting level (second, 1 for a table in the text; an
    /// invalid range outside tables).
    /// </summary>
    public partial class TableRangeAndLevel
    {
        internal TableRangeAndLevel(TDTextRange range, int level)
        {
            first = range;
            second = level;
        }

        public TDTextRange first { get; set; }

        public int second { get; set; }
    }
}
