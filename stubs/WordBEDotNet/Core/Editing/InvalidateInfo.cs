// Stands in for the native document engine: what part of a document must be drawn again.
namespace quarefen.wordbe
{
    public partial class InvalidateInfo : EngineObject
    {
    }
}
