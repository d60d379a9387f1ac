// Stands in for the native document engine: the callbacks of moving between tracked changes.
namespace quarefen.wordbe
{
    public partial class TrackChangesSearchListener : EngineObject
    {
    }
}
