// Stands in for the native document engine: a colour as the engine stores it.
namespace quarefen.wordbe
{
    public partial class Color
    {
    }
}
