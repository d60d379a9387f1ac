// Stands in for the native document engine: the base of the document presentations.
namespace quarefen.wordbe
{
    public partial class WBEDocPresentation : EngineObject
    {
    }
}
