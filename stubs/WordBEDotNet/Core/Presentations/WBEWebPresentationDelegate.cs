// Stands in for the native document engine: the web view presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBEWebPresentationDelegate : EngineObject
    {
    }
}
