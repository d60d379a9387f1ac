// Stands in for the native document engine: a sub-document being edited.
namespace quarefen.wordbe
{
    /// <summary>
    /// A sub-document (header, footer, text box) being edited: in one rectangle (a web
    /// presentation of its story) or in several (linked text boxes).
    /// </summary>
    public partial class WBESubDocPresentation : EngineObject
    {
        public enum SubDocType
        {
            SingleRect,
            MultiRect
        }

        private readonly WBEWebPresentation _single;
        private readonly WBEMultiRectSubDocPresentation _multi;

        internal WBESubDocPresentation(WBEWebPresentation single)
        {
            _single = single;
        }

        internal WBESubDocPresentation(WBEMultiRectSubDocPresentation multi)
        {
            _multi = multi;
        }

        /// <summary>
        /// The presentation that edits the sub-document.
        /// </summary>
        internal WBEDocPresentation Presentation => (WBEDocPresentation)_single ?? _multi;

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
            return _multi;
        }
    }
}
