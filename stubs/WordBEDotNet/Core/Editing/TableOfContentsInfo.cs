// Stands in for the native document engine: a table of contents at the selection.
namespace quarefen.wordbe
{
    /// <summary>
    /// A table of contents: its text range, where it is in the viewport (pixels) and whether its
    /// update and delete buttons show.
    /// </summary>
    public partial class TableOfContentsInfo
    {
        internal TableOfContentsInfo(TDTextRange range, ViewRect rect, bool showButtons)
        {
            rangeInDocument = range;
            rectInView = rect;
            showModifyButtons = showButtons;
        }

        public TDTextRange rangeInDocument { get; }

        public ViewRect rectInView { get; }

        public bool showModifyButtons { get; }
    }
}
