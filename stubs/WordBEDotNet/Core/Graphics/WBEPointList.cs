// Stands in for the native document engine: the points of one stroke of a drawing.
namespace quarefen.wordbe
{
    public partial class WBEPointList : EngineVector<WBEPoint>
    {
    }
}
