// Stands in for the native document engine: the leader of a tab stop.
namespace quarefen.wordbe
{
    public enum TabElementLeader
    {
        NOT_SET,
        NONE,
        DOT,
        HYPHEN,
        UNDERSCORE,
        HEAVY,
        MIDDLEDOT,
    }
}
