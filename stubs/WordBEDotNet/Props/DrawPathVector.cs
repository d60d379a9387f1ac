// Stands in for the native document engine: the paths of a shape.
namespace quarefen.wordbe
{
    public class DrawPathVector : EngineVector<DrawPath>
    {
    }
}
