// Stands in for the native document engine: the callbacks of find and replace.
namespace quarefen.wordbe
{
    public partial class WBEWordDocFindListener : EngineObject
    {
    }
}
