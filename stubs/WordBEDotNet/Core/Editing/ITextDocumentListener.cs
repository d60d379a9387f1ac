// Stands in for the native document engine: the callbacks of a text document's changes.
namespace quarefen.wordbe
{
    public partial class ITextDocumentListener : EngineObject
    {
    }
}
