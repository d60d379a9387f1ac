// Stands in for the native document engine: which sub-document of a document a position belongs to.
namespace quarefen.wordbe
{
    /// <summary>
    /// The kind and index of a sub-document (header, footer, comment, note, text box); the main
    /// text when nothing else.
    /// </summary>
    public partial class SubDocumentBaseInfo
    {
        internal SubDocumentInfo.WBESubDocType Type = SubDocumentInfo.WBESubDocType.SubDocument_MainText;
        internal int Index = -1;
        internal bool Valid;

        public SubDocumentBaseInfo()
        {
        }

        internal SubDocumentBaseInfo(SubDocumentInfo.WBESubDocType type, int index)
        {
            Type = type;
            Index = index;
            Valid = true;
        }

        public bool isValidSubDocumentInfo()
        {
            return Valid;
        }

        public bool isNoteSubDocInfo()
        {
            return Type == SubDocumentInfo.WBESubDocType.SubDocument_Footnote || Type == SubDocumentInfo.WBESubDocType.SubDocument_Endnote;
        }

        public bool isCommentSubDocInfo()
        {
            return Type == SubDocumentInfo.WBESubDocType.SubDocument_Comment;
        }

        public bool isHeaderSubDocInfo()
        {
            return Type == SubDocumentInfo.WBESubDocType.SubDocument_Header;
        }

        public bool isHeaderFooterSubDocInfo()
        {
            return Type == SubDocumentInfo.WBESubDocType.SubDocument_Header || Type == SubDocumentInfo.WBESubDocType.SubDocument_Footer;
        }

        public SubDocumentInfo.WBESubDocType getSubDocumentType()
        {
            return Type;
        }

        public int getSubDocumentIndex()
        {
            return Index;
        }
    }
}
