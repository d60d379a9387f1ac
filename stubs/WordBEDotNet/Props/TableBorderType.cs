// Stands in for the native document engine: which borders of a table an apply sets.
namespace quarefen.wordbe
{
    public enum TableBorderType
    {
        BorderAll,
        BorderOutside,
        BorderInside,
        BorderTop,
        BorderBottom,
        BorderLeft,
        BorderRight,
        BorderInsideOutsideDiagonal,
    }
}
