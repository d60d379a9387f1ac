// Stands in for the native document engine: a list of web view tiles.
namespace quarefen.wordbe
{
    public class WebTilesVector : EngineVector<WBEWebTileInfo>
    {
    }
}
