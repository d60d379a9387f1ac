// Stands in for the native document engine: the boxes of a text range in a rectangle.
namespace quarefen.wordbe
{
    public class TextPositionsInfos : EngineVector<TextPositionInfo>
    {
    }
}
