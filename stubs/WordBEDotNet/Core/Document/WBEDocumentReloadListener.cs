// Stands in for the native document engine: the callbacks of a reload.
namespace quarefen.wordbe
{
    public partial class WBEDocumentReloadListener : EngineObject
    {
    }
}
