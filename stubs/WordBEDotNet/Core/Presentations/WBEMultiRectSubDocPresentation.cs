// Stands in for the native document engine: linked text boxes shown in several rectangles.
namespace quarefen.wordbe
{
    public partial class WBEMultiRectSubDocPresentation : WBESubDocPresentation
    {
    }
}
