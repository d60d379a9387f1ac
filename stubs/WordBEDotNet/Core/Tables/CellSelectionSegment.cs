// Stands in for the native document engine: one segment of a cell selection.
namespace quarefen.wordbe
{
    public partial class CellSelectionSegment
    {
    }
}
