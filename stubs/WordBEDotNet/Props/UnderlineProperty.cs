// Stands in for the native document engine: the underline kinds of a span.
namespace quarefen.wordbe
{
    public enum UnderlineProperty
    {
        NONE,
        SINGLE,
        WORDS,
        DOUBLE,
        THICK,
        DOTTED,
        DOTTED_THICK,
        DASHED,
        DASHED_THICK,
        DASHED_LONG,
        DASHED_LONG_THICK,
        DOT_DASH,
        DOT_DASH_THICK,
        DOT_DOT_DASH,
        DOT_DOT_DASH_THICK,
        WAVE,
        WAVE_THICK,
        WAVE_DOUBLE,
    }
}
