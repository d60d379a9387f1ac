// Stands in for the native document engine: the collection of a document's counts.
namespace quarefen.wordbe
{
    public partial class DocumentStatisticCollector : EngineObject
    {
    }
}
