// Stands in for the native document engine: the callbacks of a load or save.
namespace quarefen.wordbe
{
    public partial class WBEDocumentOperationListener : EngineObject
    {
    }
}
