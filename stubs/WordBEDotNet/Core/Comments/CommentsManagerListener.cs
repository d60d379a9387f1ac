// Stands in for the native document engine: the callbacks of the comments manager.
namespace quarefen.wordbe
{
    public partial class CommentsManagerListener : EngineObject
    {
    }
}
