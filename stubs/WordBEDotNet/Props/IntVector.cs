// Stands in for the native document engine: a vector of ints.
namespace quarefen.wordbe
{
    public class IntVector : EngineVector<int>
    {
        public IntVector()
        {
        }
    }
}
