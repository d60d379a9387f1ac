// Stands in for the native document engine: a list of the tiles of a rectangle.
namespace quarefen.wordbe
{
    public class TilesVector : EngineVector<WBETileInfo>
    {
    }
}
