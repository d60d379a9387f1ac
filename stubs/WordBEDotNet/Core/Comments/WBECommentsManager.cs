// Stands in for the native document engine: the comments of a document.
namespace quarefen.wordbe
{
    public partial class WBECommentsManager : EngineObject
    {
    }
}
