// Stands in for the native document engine: a list of comments.
namespace quarefen.wordbe
{
    public partial class CommentInfoVector : EngineVector<CommentInfo>
    {
    }
}
