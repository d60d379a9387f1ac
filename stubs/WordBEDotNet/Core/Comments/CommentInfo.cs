// Stands in for the native document engine: a comment thread entry.
namespace quarefen.wordbe
{
    public partial class CommentInfo
    {
    }
}
