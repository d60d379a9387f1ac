// Stands in for the native document engine: an open document.
namespace quarefen.wordbe
{
    public partial class WBEWordDocument : EngineObject
    {
    }
}
