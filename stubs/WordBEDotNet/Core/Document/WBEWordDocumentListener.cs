// Stands in for the native document engine: the callbacks of an open document.
namespace quarefen.wordbe
{
    public partial class WBEWordDocumentListener : EngineObject
    {
    }
}
