// Stands in for the native document engine: where a page's header and footer are.
namespace quarefen.wordbe
{
    /// <summary>
    /// A page's header and footer: the sub-documents they are and their rectangles (twips of
    /// the page).
    /// </summary>
    public partial class WBEPageHeaderFooterInfo
    {
        internal WBEPageHeaderFooterInfo(SubDocumentInfo header, SubDocumentInfo footer, WBERect headerRectangle, WBERect footerRectangle)
        {
            headerInfo = header;
            footerInfo = footer;
            headerRect = headerRectangle;
            footerRect = footerRectangle;
        }

        public SubDocumentInfo headerInfo { get; }

        public SubDocumentInfo footerInfo { get; }

        public WBERect headerRect { get; }

        public WBERect footerRect { get; }
    }
}
