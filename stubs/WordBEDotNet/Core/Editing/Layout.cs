// Stands in for the native document engine: the fixed layout measures.
namespace quarefen.wordbe
{
    /// <summary>
    /// The plain layout of the stand-in, in twips: pages of a fixed size, one text line per
    /// paragraph, a fixed width per character.
    /// </summary>
    internal static class Layout
    {
        public const int CharWidth = 120;
        public const int LineHeight = 276;
        public const int Margin = 1440;
        public const int PageGap = 360;

        /// <summary>
        /// The size of the one monospaced font the tiles are drawn in (10 pt): its characters,
        /// 0.6 em wide, are CharWidth wide.
        /// </summary>
        public const int FontSize = 200;
    }
}
