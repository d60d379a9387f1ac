// Stands in for the native document engine: the case changes that the engine applies to text.
namespace quarefen.wordbe
{
    public enum TextCapitalizationAndCaseType
    {
        SentenceCase,
        LowerCase,
        UpperCase,
        CapitalizeEachWord,
        ToggleCase,
    }
}
