// Stands in for the native document engine: which sub-document of a document a position belongs to.
namespace quarefen.wordbe
{
    public partial class SubDocumentBaseInfo
    {
    }
}
