// Stands in for the native document engine: the table under the selection.
namespace quarefen.wordbe
{
    public partial class TableSelectionInfo
    {
    }
}
