/*
 * Read-only view-model describing the header or footer shown on one page: which kind it is, its
 * page index and text position, whether it is active, and its link-to-previous flags. All state
 * comes in through the constructor, which ends by building the localized Title from those fields.
 */
namespace WordApp.PageView
{
    using System;
    using System.Linq;
    using System.Text;

    using quarefen.wordbe;
    using OfficeSuite.Localization;
    using MiraLor;

    public class HeaderFooterInfoViewModel : ViewModelBase
    {
        bool _differentFirstPage;
        bool _differentEvenPage;
        HeaderFooterType _hfType;
        int _pageIdx;
        bool _forHeader;
        bool _isLinkedToPrevious;
        bool _canLinkToPrevious;
        int _pageTextPosition;
        string _title;
        bool _isActive;

        public HeaderFooterInfoViewModel(int pageIdx, bool forHeader, HeaderFooterType hfType, bool differentFirstPage, bool differentEvenPage, 
            bool isLinkedToPrevious, bool canLinkToPrevious, int pageTextPosition, bool isActive)
        {
            _pageIdx = pageIdx;
            _forHeader = forHeader;
            _hfType = hfType;
            _isLinkedToPrevious = isLinkedToPrevious;
            _canLinkToPrevious = canLinkToPrevious;
            _differentFirstPage = differentFirstPage;
            _differentEvenPage = differentEvenPage;
            _pageTextPosition = pageTextPosition;
            _isActive = isActive;

            // Must run after the fields above are set, because the title is built from _forHeader,
            // _hfType and _differentEvenPage.
            CalculateTitle();
        }

        public bool DifferentFirstPage
        {
            get { return _differentFirstPage; }
            set { }
        }

        public bool DifferentEvenPage
        {
            get { return _differentEvenPage; }
            set { }
        }

        public int PageIdx
        {
            get { return _pageIdx; }
        }

        public int PageTextPosition
        {
            get { return _pageTextPosition; }
        }

        public bool IsForHeader
        {
            get { return _forHeader; }
        }

        public string Title
        {
            get { return _title; }
        }

        public HeaderFooterType Type
        {
            get { return _hfType; }
        }

        public bool IsLinkedToPrevious
        {
            get { return _isLinkedToPrevious; }
            set { }
        }

        public bool CanLinkToPrevious
        {
            get { return _canLinkToPrevious; }
        }

        public bool IsActive
        {
            get { return _isActive; }
        }

        /// <summary>
        /// Builds a localization key from the prefix "HF", the part, the page kind and the suffix
        /// "PageName", then resolves it through LocalizersRegistry. For example, a header of type
        /// FIRST gives the key "HFHeaderForFirstPageName".
        /// </summary>
        void CalculateTitle()
        {
            var titleBuilder = new StringBuilder("HF");
            if (_forHeader)
                titleBuilder.Append("HeaderFor");
            else
                titleBuilder.Append("FooterFor");

            // Any type other than FIRST or EVEN is named by _differentEvenPage: when set, a footer
            // gives "HFFooterForOddPageName", otherwise "HFFooterForDefaultPageName".
            // _differentFirstPage plays no part in the key.
            if (_hfType == HeaderFooterType.FIRST)
                titleBuilder.Append("First");
            else if (_hfType == HeaderFooterType.EVEN)
                titleBuilder.Append("Even");
            else
                titleBuilder.Append(_differentEvenPage ? "Odd" : "Default");

            titleBuilder.Append("PageName");

            _title = LocalizersRegistry.Localize(titleBuilder.ToString());
        }
    }
}
