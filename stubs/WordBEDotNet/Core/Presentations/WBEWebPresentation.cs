// Stands in for the native document engine: the web view presentation.
namespace quarefen.wordbe
{
    public partial class WBEWebPresentation : WBEDocPresentation
    {
    }
}
