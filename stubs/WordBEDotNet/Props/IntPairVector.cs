// Stands in for the native document engine: a vector of int pairs.
namespace quarefen.wordbe
{
    public class IntPairVector : EngineVector<IntIntPair>
    {
        public IntPairVector()
        {
        }
    }
}
