// Stands in for the native document engine: a range of page indexes, both ends included.
namespace quarefen.wordbe
{
    public class Range
    {
        public Range(int start, int end)
        {
            this.start = start;
            this.end = end;
        }

        public int start { get; set; }

        public int end { get; set; }
    }
}
