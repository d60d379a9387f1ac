// Stands in for the native document engine: the segments of a table selection.
namespace quarefen.wordbe
{
    public partial class TableSelectionSegments : EngineVector<TableSelectionSegment>
    {
    }
}
