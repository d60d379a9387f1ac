// Stands in for the native document engine: the page view presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBEPagesPresentationDelegate : EngineObject
    {
    }
}
