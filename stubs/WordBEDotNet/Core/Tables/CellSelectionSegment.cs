// Stands in for the native document engine: one segment of a cell selection.
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    /// <summary>
    /// A cell of a table: the text it selects, its area (twips of the rectangle that shows it)
    /// and its left margin.
    /// </summary>
    public partial class CellSelectionSegment
    {
        internal CellSelectionSegment(TDTextRange range, TwipsRect area, Twips leftMargin)
        {
            selectionRange = range;
            this.area = area;
            cellLeftMargin = leftMargin;
        }

        public TDTextRange selectionRange { get; }

        public TwipsRect area { get; }

        public Twips cellLeftMargin { get; }
    }
}
