// Stands in for the native document engine: which sub-document of a document a position belongs to.
namespace quarefen.wordbe
{
    /// <summary>
    /// The kind and index of a sub-document (header, footer, comment, note, text box); the main
    /// text when nothing else.
    /// </summary>
    public partial class SubDocumentBaseInfo
    {
        internal DocumentEditorTextId Type = DocumentEditorTextId.mainText;
        internal int Index = -1;
        internal bool Valid;

        public SubDocumentBaseInfo()
        {
        }

        internal SubDocumentBaseInfo(DocumentEditorTextId type, int index)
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
            return Type == DocumentEditorTextId.footnote || Type == DocumentEditorTextId.endnote;
        }

        public bool isCommentSubDocInfo()
        {
            return Type == DocumentEditorTextId.comment;
        }

        public bool isHeaderSubDocInfo()
        {
            return Type == DocumentEditorTextId.header;
        }

        public bool isHeaderFooterSubDocInfo()
        {
            return Type == DocumentEditorTextId.header || Type == DocumentEditorTextId.footer;
        }

        public DocumentEditorTextId getSubDocumentType()
        {
            return Type;
        }

        public int getSubDocumentIndex()
        {
            return Index;
        }
    }
}
