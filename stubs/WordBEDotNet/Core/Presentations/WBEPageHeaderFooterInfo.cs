// Stands in for the native document engine: where a page's header and footer are.
namespace quarefen.wordbe
{
    public partial class WBEPageHeaderFooterInfo
    {
    }
}
