// Stands in for the native document engine: a list of bookmarks.
namespace quarefen.wordbe
{
    public partial class BookmarksVector : EngineVector<Bookmark>
    {
    }
}
