// Stands in for the native document engine: a pair of a flag and a number.
namespace quarefen.wordbe
{
    public class BoolIntPair
    {
        public BoolIntPair(bool first, int second)
        {
            this.first = first;
            this.second = second;
        }

        public bool first { get; set; }

        public int second { get; set; }
    }
}
