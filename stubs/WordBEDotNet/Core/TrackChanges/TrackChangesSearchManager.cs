// Stands in for the native document engine: moving between tracked changes.
namespace quarefen.wordbe
{
    public partial class TrackChangesSearchManager : EngineObject
    {
    }
}
