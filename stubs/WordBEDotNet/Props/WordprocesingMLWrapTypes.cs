// Stands in for the native document engine: how an inserted graphic wraps with the text.
namespace quarefen.wordbe
{
    public enum WordprocesingMLWrapTypes
    {
        NONE,
        INFRONTOF_BELOW_TEXT,
    }
}
