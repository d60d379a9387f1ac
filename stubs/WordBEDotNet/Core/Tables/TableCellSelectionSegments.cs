// Stands in for the native document engine: the segments of a cell selection.
namespace quarefen.wordbe
{
    public partial class TableCellSelectionSegments : EngineVector<CellSelectionSegment>
    {
    }
}
