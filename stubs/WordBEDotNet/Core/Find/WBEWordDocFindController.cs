// Stands in for the native document engine: find and replace in a document.
namespace quarefen.wordbe
{
    public partial class WBEWordDocFindController : EngineObject
    {
    }
}
