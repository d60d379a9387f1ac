// Stands in for the native document engine: the engine's global functions.
namespace quarefen.wordbe
{
    public static partial class WordBEDotNet
    {
    }
}
