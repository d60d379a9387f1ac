// Stands in for the native document engine: the kinds of section break (as SectionTypeProperty numbers them).
namespace quarefen.wordbe
{
    public enum SectionBreakProperty
    {
        NEXT_PAGE = 0,
        CONTINUOUS = 2,
        EVEN_PAGE = 3,
        ODD_PAGE = 4
    }
}
