// Stands in for the native document engine: a vector of page ranges.
namespace quarefen.wordbe
{
    public class RangesVector : EngineVector<Range>
    {
        public RangesVector()
        {
        }
    }
}
