// Stands in for the native document engine: a vector of watermark definitions.
namespace quarefen.wordbe
{
    public class WatermarkDataVector : EngineVector<WatermarkData>
    {
        public WatermarkDataVector()
        {
        }
    }
}
