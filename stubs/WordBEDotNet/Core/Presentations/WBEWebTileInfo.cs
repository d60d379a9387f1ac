// Stands in for the native document engine: a tile of the web view.
namespace quarefen.wordbe
{
    public partial class WBEWebTileInfo
    {
    }
}
