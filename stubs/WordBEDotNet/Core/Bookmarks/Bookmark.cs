// Stands in for the native document engine: a bookmark.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// A bookmark's name and where it is (the text flow and, for a comment, its index).
    /// </summary>
    public partial class Bookmark
    {
        public Bookmark(Bookmark other)
        {
            name = other?.name ?? "";
            textDocID = other?.textDocID ?? TextDocumentID.MAIN_TEXT_ID;
            subDocIdx = other?.subDocIdx ?? -1;
        }

        internal Bookmark(BookmarkRecord record)
        {
            name = record.Name;
            textDocID = TextDocumentID.MAIN_TEXT_ID;
            subDocIdx = -1;
        }

        public string name { get; set; }

        public TextDocumentID textDocID { get; set; }

        public int subDocIdx { get; set; }
    }
}
