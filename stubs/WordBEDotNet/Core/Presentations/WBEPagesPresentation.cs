// Stands in for the native document engine: the page view presentation.
namespace quarefen.wordbe
{
    public partial class WBEPagesPresentation : WBEDocPresentation
    {
    }
}
