// Stands in for the native document engine: a range of page indexes, both ends included.
namespace quarefen.wordbe
{
    public class Range
    {
        public Range(uint start, uint end)
        {
            this.start = start;
            this.end = end;
        }

        public uint start { get; set; }

        public uint end { get; set; }
    }
}
