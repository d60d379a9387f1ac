// Stands in for the native document engine: the callbacks of a document load.
namespace quarefen.wordbe
{
    public partial class WBEDocumentLoaderListener : EngineObject
    {
    }
}
