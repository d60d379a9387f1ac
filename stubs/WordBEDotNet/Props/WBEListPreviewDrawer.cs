// Stands in for the native document engine: declared here, members follow.
namespace quarefen.wordbe
{
    public class WBEListPreviewDrawer
    {
    }
}
