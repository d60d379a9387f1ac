// Stands in for the native document engine: one tab stop of a paragraph.
namespace quarefen.wordbe
{
    public class TabElement
    {
        private readonly TabElementAlignment _alignment;
        private readonly int _position;
        private readonly TabElementLeader _leader;

        /// <param name="position">The position of the stop in twips from the paragraph's start.</param>
        public TabElement(TabElementAlignment alignment, int position, TabElementLeader leader)
        {
            _alignment = alignment;
            _position = position;
            _leader = leader;
        }

        public TabElementAlignment getAlignment()
        {
            return _alignment;
        }

        public int getPosition()
        {
            return _position;
        }

        public TabElementLeader getLeader()
        {
            return _leader;
        }
    }
}
