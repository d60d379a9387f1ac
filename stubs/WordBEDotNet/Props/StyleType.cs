// Stands in for the native document engine: the kinds of document styles.
namespace quarefen.wordbe
{
    public enum StyleType
    {
        ParagraphStyle,
        SpanStyle,
    }
}
