// Stands in for the native document engine: the alignment of a tab stop.
namespace quarefen.wordbe
{
    public enum TabElementAlignment
    {
        JC_LEFT,
        JC_CENTER,
        JC_RIGHT,
        JC_DECIMAL,
        JC_BAR,
        JC_CLEAR,
    }
}
