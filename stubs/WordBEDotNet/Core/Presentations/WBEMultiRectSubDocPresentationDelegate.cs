// Stands in for the native document engine: the linked text boxes presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBEMultiRectSubDocPresentationDelegate : EngineObject
    {
    }
}
