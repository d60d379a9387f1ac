// Stands in for the native document engine: whether page borders are drawn in front of the text or behind it.
namespace quarefen.wordbe
{
    public enum ZOrder
    {
        Front,
        Behind,
    }
}
