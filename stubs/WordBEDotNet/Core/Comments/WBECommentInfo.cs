// Stands in for the native document engine: a comment as the comments pane shows it.
namespace quarefen.wordbe
{
    public partial class WBECommentInfo
    {
    }
}
