// Stands in for the native document engine: a sub-document and where it is.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// A sub-document with its place: the page it is shown on, the text offset it refers to in
    /// the main text and, for a header or footer, its type and links.
    /// </summary>
    public partial class SubDocumentInfo : SubDocumentBaseInfo, IDisposable
    {
        internal uint PageIndex;
        internal int TextOffset;
        internal bool Exists = true;
        internal HeaderFooterType HeaderFooter = HeaderFooterType.DEFAULT;
        internal bool FirstPage;
        internal bool EvenOddPages;
        internal bool LinkedToPrevious;
        internal bool CanLinkToPrevious;
        internal bool LinkedTextBox;
        internal int LeftPadding;
        internal int SizeTo;

        public SubDocumentInfo()
        {
        }

        public SubDocumentInfo(SubDocumentInfo other)
        {
            if (other == null)
            {
                return;
            }
            Type = other.Type;
            Index = other.Index;
            Valid = other.Valid;
            PageIndex = other.PageIndex;
            TextOffset = other.TextOffset;
            Exists = other.Exists;
            HeaderFooter = other.HeaderFooter;
            FirstPage = other.FirstPage;
            EvenOddPages = other.EvenOddPages;
            LinkedToPrevious = other.LinkedToPrevious;
            CanLinkToPrevious = other.CanLinkToPrevious;
            LinkedTextBox = other.LinkedTextBox;
            LeftPadding = other.LeftPadding;
            SizeTo = other.SizeTo;
        }

        internal SubDocumentInfo(DocumentEditorTextId type, int index, uint pageIndex) : base(type, index)
        {
            PageIndex = pageIndex;
        }

        public void Dispose()
        {
        }

        public uint getPageIndex()
        {
            return PageIndex;
        }

        public int getTextOffset()
        {
            return TextOffset;
        }

        public bool getExist()
        {
            return Exists;
        }

        public HeaderFooterType getHeaderFooterType()
        {
            return HeaderFooter;
        }

        public bool getIsFirstPage()
        {
            return FirstPage;
        }

        public bool getIsEvenOddPages()
        {
            return EvenOddPages;
        }

        public bool getIsLinkedToPrev()
        {
            return LinkedToPrevious;
        }

        public bool getCanLinkToPrev()
        {
            return CanLinkToPrevious;
        }

        /// <summary>
        /// For a header, its distance from the top of the page; for a footer, from the bottom
        /// (twips).
        /// </summary>
        public int getSizeTo()
        {
            return SizeTo;
        }

        public int getLeftPadding()
        {
            return LeftPadding;
        }

        public bool isHeaderTextBoxSubDocInfo()
        {
            return Type == DocumentEditorTextId.headerTextbox;
        }

        public bool isFooterTextBoxSubDocInfo()
        {
            return Type == DocumentEditorTextId.footerTextbox;
        }

        public bool isLinkedTextBox()
        {
            return LinkedTextBox;
        }

        /// <summary>
        /// True for a text box whose text runs top to bottom, right to left (never here).
        /// </summary>
        public bool isTbRlSubdocument()
        {
            return false;
        }
    }
}
