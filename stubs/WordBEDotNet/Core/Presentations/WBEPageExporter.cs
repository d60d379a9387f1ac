// Stands in for the native document engine: the export of pages to images.
namespace quarefen.wordbe
{
    public partial class WBEPageExporter : EngineObject
    {
    }
}
