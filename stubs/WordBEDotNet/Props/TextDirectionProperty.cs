// Stands in for the native document engine: the text flow direction of a paragraph or cell.
namespace quarefen.wordbe
{
    public enum TextDirectionProperty
    {
        lrTb,
        tbRl,
        btLr,
        lrTbV,
        tbRlV,
        tbLrV,
    }
}
