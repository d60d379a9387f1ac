// Stands in for the native document engine: a movable border of the table at the cursor, for the rulers.
namespace quarefen.wordbe
{
    public class TableBorderInfo
    {
        /// <param name="x">The border's horizontal position in twips.</param>
        /// <param name="y">The border's vertical position in twips.</param>
        internal TableBorderInfo(Border border, float x, float y, float marginBefore, float marginAfter)
        {
            _border = border;
            _borderX = x;
            _borderY = y;
            _borderMarginBeforeTw = marginBefore;
            _borderMarginAfterTw = marginAfter;
        }

        public Border _border { get; }

        public float _borderX { get; }

        public float _borderY { get; }

        /// <summary>
        /// How far the border may move back (twips).
        /// </summary>
        public float _borderMarginBeforeTw { get; }

        /// <summary>
        /// How far the border may move on (twips).
        /// </summary>
        public float _borderMarginAfterTw { get; }
    }
}
