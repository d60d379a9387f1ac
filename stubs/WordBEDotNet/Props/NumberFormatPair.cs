// Stands in for the native document engine: a number format and how it reads ("1, 2, 3, ...").
namespace quarefen.wordbe
{
    public class NumberFormatPair
    {
        public NumberFormatPair(NumberFormatProperty first, string second)
        {
            this.first = first;
            this.second = second;
        }

        public NumberFormatProperty first { get; }

        public string second { get; }
    }
}
