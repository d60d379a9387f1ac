// Stands in for the native document engine: the underline kinds of a span, as the int values of the span editor's underline property.
namespace quarefen.wordbe
{
    public static class UnderlineProperty
    {
        public const int NONE = 0;
        public const int SINGLE = 1;
        public const int WORDS = 2;
        public const int DOUBLE = 3;
        public const int THICK = 4;
        public const int DOTTED = 5;
        public const int DOTTED_THICK = 6;
        public const int DASHED = 7;
        public const int DASHED_THICK = 8;
        public const int DASHED_LONG = 9;
        public const int DASHED_LONG_THICK = 10;
        public const int DOT_DASH = 11;
        public const int DOT_DASH_THICK = 12;
        public const int DOT_DOT_DASH = 13;
        public const int DOT_DOT_DASH_THICK = 14;
        public const int WAVE = 15;
        public const int WAVE_THICK = 16;
        public const int WAVE_DOUBLE = 17;
    }
}
