// Stands in for the native document engine: a bookmark.
namespace quarefen.wordbe
{
    public partial class Bookmark
    {
    }
}
