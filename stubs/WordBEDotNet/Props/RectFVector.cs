// Stands in for the native document engine: a vector of rectangles.
namespace quarefen.wordbe
{
    public class RectFVector : EngineVector<RectF>
    {
        public RectFVector()
        {
        }
    }
}
