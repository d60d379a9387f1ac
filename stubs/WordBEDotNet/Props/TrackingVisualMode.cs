// Stands in for the native document engine: how tracked changes are shown.
namespace quarefen.wordbe
{
    public enum TrackingVisualMode
    {
        entire_text,
        final,
        original,
        current,
    }
}
