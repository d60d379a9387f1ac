// Stands in for the native document engine: a range of text positions.
namespace quarefen.wordbe
{
    public partial class TDTextRange
    {
        public TDTextRange()
        {
        }

        public TDTextRange(int start, int end)
        {
            _start = start;
            _end = end;
        }

        private readonly int _start;
        private readonly int _end;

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
    }
}
