// Stands in for the native document engine: the tables shown in a view.
namespace quarefen.wordbe
{
    public partial class TableSelectionInfos : EngineVector<TableSelectionInfo>
    {
    }
}
