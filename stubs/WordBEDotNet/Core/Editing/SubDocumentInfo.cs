// Stands in for the native document engine: a sub-document and a range in it.
namespace quarefen.wordbe
{
    public partial class SubDocumentInfo : SubDocumentBaseInfo
    {
        public enum WBESubDocType
        {
            SubDocument_MainText,
            SubDocument_Header,
            SubDocument_Footer,
            SubDocument_Comment,
            SubDocument_TextBox,
            SubDocument_Footnote,
            SubDocument_Endnote
        }
    }
}
