// Stands in for the native document engine: a pair of ints (a list id and a level).
namespace quarefen.wordbe
{
    public class IntIntPair
    {
        public IntIntPair(int first, int second)
        {
            this.first = first;
            this.second = second;
        }

        public int first { get; set; }

        public int second { get; set; }
    }
}
