// Stands in for the native document engine: a sub-document being edited.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A sub-document (header, footer, text box) being edited: in one rectangle (a web
    /// presentation of its story) or in several (linked text boxes).
    /// </summary>
    public partial class WBESubDocPresentation : WBEDocPresentation
    {
        public enum SubDocType
        {
            SingleRect,
            MultiRect
        }

        private readonly WBEWebPresentation _single;

        internal WBESubDocPresentation(WBEWordDocument owner, Story story, int dpi, WBEWebPresentation single = null) : base(owner, story, dpi)
        {
            _single = single;
        }

        public SubDocType getType()
        {
            return _single != null ? SubDocType.SingleRect : SubDocType.MultiRect;
        }

        public WBEWebPresentation asSingleRectPresentation()
        {
            return _single;
        }

        public WBEMultiRectSubDocPresentation asMultiRectPresentation()
        {
            return this as WBEMultiRectSubDocPresentation;
        }
    }
}
