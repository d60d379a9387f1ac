// Stands in for the native document engine: a position in a document and what is there.
namespace quarefen.wordbe
{
    public partial class Cursor : EngineObject
    {
    }
}
