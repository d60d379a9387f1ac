// Stands in for the native document engine: the strokes of a drawing.
namespace quarefen.wordbe
{
    public partial class WBEDoublePointList : EngineVector<WBEPointList>
    {
    }
}
