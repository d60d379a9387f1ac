// Stands in for the native document engine: a sub-document shown in rectangles (comments, notes).
namespace quarefen.wordbe
{
    public partial class WBETextInRectsPresentation : WBEDocPresentation
    {
    }
}
