// Stands in for the native document engine: the linked text boxes presentation's callbacks, the same as a
// text-in-rectangles presentation's.
namespace quarefen.wordbe
{
    public partial class WBEMultiRectSubDocPresentationDelegate : WBETextInRectsPresentationDelegate
    {
    }
}
