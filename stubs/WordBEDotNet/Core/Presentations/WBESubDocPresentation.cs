// Stands in for the native document engine: a sub-document presentation.
namespace quarefen.wordbe
{
    public partial class WBESubDocPresentation : WBEDocPresentation
    {
        public enum SubDocType
        {
            SingleRect,
            MultiRect
        }
    }
}
