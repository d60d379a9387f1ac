// Stands in for the native document engine: a range of text positions.
namespace quarefen.wordbe
{
    /// <summary>
    /// A range [start, end) of text positions; the default range is invalid (-1, -1).
    /// </summary>
    public partial class TDTextRange
    {
        private int _start = -1;
        private int _end = -1;

        public TDTextRange()
        {
        }

        public TDTextRange(int start, int end)
        {
            set(start, end);
        }

        public int getStartPosition()
        {
            return _start;
        }

        public int getEndPosition()
        {
            return _end;
        }

        public int getLength()
        {
            return _end - _start;
        }

        public bool isEmpty()
        {
            return _end <= _start;
        }

        public bool isInvalid()
        {
            return _start < 0 || _end < _start;
        }

        /// <summary>
        /// True when a position lies in the range (its end included).
        /// </summary>
        public bool contains(int pos)
        {
            return pos >= _start && pos <= _end;
        }

        public void set(int start, int end)
        {
            _start = start;
            _end = end;
        }
    }
}
