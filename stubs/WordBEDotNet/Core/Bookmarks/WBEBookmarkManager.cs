// Stands in for the native document engine: the bookmarks of a document.
namespace quarefen.wordbe
{
    public partial class WBEBookmarkManager : EngineObject
    {
    }
}
