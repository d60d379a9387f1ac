// Stands in for the native document engine: the answer of a collaboration session request.
namespace quarefen.wordbe
{
    public partial class CollaborationSyncResult
    {
    }
}
