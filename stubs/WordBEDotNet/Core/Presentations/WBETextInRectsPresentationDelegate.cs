// Stands in for the native document engine: the text-in-rectangles presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBETextInRectsPresentationDelegate : EngineObject
    {
    }
}
