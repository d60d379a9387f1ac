// Stands in for the native document engine: a table style of the table styles gallery.
namespace quarefen.wordbe
{
    public class TableStyleInfo
    {
        internal TableStyleInfo(string name, bool custom)
        {
            Name = name;
            Custom = custom;
        }

        internal string Name { get; }

        internal bool Custom { get; }
    }
}
