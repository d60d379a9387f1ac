// Stands in for the native document engine: a DrawingML colour.
namespace quarefen.wordbe
{
    public partial class DrawMLColor
    {
    }
}
