// Stands in for the native document engine: a vector of number formats with their sample texts.
namespace quarefen.wordbe
{
    public class NumberFormatPairVector : EngineVector<NumberFormatPair>
    {
    }
}
