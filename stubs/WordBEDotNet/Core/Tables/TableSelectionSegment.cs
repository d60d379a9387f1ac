// Stands in for the native document engine: one row or column of a table as its selection handle.
namespace quarefen.wordbe
{
    /// <summary>
    /// A row or column of a table: the text it selects and the area of its handle (twips of the
    /// rectangle that shows it).
    /// </summary>
    public partial class TableSelectionSegment
    {
        internal TableSelectionSegment(TDTextRange range, TwipsRect area)
        {
            selectionRange = range;
            this.area = area;
        }

        public TDTextRange selectionRange { get; }

        public TwipsRect area { get; }
    }
}
