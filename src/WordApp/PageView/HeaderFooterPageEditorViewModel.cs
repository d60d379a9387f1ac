/*
 * Holds the layout values and header/footer state that a page's header/footer editing overlay
 * binds to. These are the heights of the header and footer bands, their offsets from the page's
 * top and bottom, the page size, and one HeaderFooterInfoViewModel each for the header and the
 * footer. Each setter compares against the stored value and raises a change notification only when
 * it differs, so re-assigning the same value causes no binding refresh.
 * OpenHeaderFooterCommandParams is the argument that the view builds for its OpenHeaderFooter
 * command.
 */
using MiraLor;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace WordApp.PageView
{
    class HeaderFooterPageEditorViewModel : ViewModelBase
    {
        public HeaderFooterPageEditorViewModel()
        {
            // A throwaway DependencyObject is used only to read the designer flag. At runtime both
            // info objects stay null until HeaderInfo and FooterInfo are assigned.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                _headerHeight = 40;
                _footerHeight = 40;
                _pageWidth = 300;
                // Sample active header and footer so the designer has something to render. They
                // are not linked to a previous section.
                _headerInfo = new HeaderFooterInfoViewModel(
                    pageIdx: 0, 
                    forHeader: true, 
                    hfType: quarefen.wordbe.HeaderFooterType.FIRST, 
                    isActive: true, 
                    isLinkedToPrevious: false, 
                    canLinkToPrevious: false, 
                    differentFirstPage: false, 
                    pageTextPosition: 0, 
                    differentEvenPage: true);

                _footerInfo = new HeaderFooterInfoViewModel(
                    pageIdx: 0,
                    forHeader: false,
                    hfType: quarefen.wordbe.HeaderFooterType.FIRST,
                    isActive: true,
                    isLinkedToPrevious: false,
                    canLinkToPrevious: false,
                    differentFirstPage: false,
                    pageTextPosition: 0,
                    differentEvenPage: false);
            }
        }

        /// <summary>
        /// Both offsets start at 0, placing the header flush with the page top and the footer flush
        /// with the page bottom.
        /// </summary>
        private double _headerTopOffset = 0;
        private double _footerBottomOffset = 0;
        private double _headerHeight = 40;
        private double _footerHeight = 40;
        private int _pageWidth = 300;
        /// <summary>
        /// Unlike the width, which starts at 300, the height has no initializer and reads 0 until
        /// it is set.
        /// </summary>
        private int _pageHeight;
        private HeaderFooterInfoViewModel _headerInfo = null;
        private HeaderFooterInfoViewModel _footerInfo = null;

        public double HeaderHeight
        {
            get { return _headerHeight; }
            set
            {
                // Exact double comparison, so setting an identical value raises no notification.
                if (_headerHeight != value)
                {
                    _headerHeight = value;
                    NotifyPropertyChanged("HeaderHeight");
                }
            }
        }

        public double HeaderTopOffset
        {
            get { return _headerTopOffset; }
            set
            {
                if (_headerTopOffset != value)
                {
                    _headerTopOffset = value;
                    NotifyPropertyChanged("HeaderTopOffset");
                }
            }
        }

        public double FooterHeight
        {
            get { return _footerHeight; }
            set
            {
                if (_footerHeight != value)
                {
                    _footerHeight = value;
                    NotifyPropertyChanged("FooterHeight");
                }
            }
        }
        public double FooterBottomOffset
        {
            get { return _footerBottomOffset; }
            set
            {
                if (_footerBottomOffset != value)
                {
                    _footerBottomOffset = value;
                    NotifyPropertyChanged("FooterBottomOffset");
                }
            }
        }

        public int PageWidth
        {
            get { return _pageWidth; }
            set
            {
                if (_pageWidth != value)
                {
                    _pageWidth = value;
                    NotifyPropertyChanged("PageWidth");
                }
            }
        }

        /// <summary>
        /// This reads and writes the page height, kept separately from PageWidth.
        /// </summary>
        public int PageHeight
        {
            get { return _pageHeight; }
            set
            {
                if (_pageHeight != value)
                {
                    _pageHeight = value;
                    NotifyPropertyChanged("PageHeight");
                }
            }
        }

        public HeaderFooterInfoViewModel HeaderInfo
        {
            get { return _headerInfo; }
            set
            {
                // The object casts force a reference comparison that bypasses any == overload. A
                // different instance with equal content still replaces the field and notifies.
                if ((object)_headerInfo != (object)value)
                {
                    _headerInfo = value;
                    NotifyPropertyChanged("HeaderInfo");
                }
            }
        }

        public HeaderFooterInfoViewModel FooterInfo
        {
            get { return _footerInfo; }
            set
            {
                if ((object)_footerInfo != (object)value)
                {
                    _footerInfo = value;
                    NotifyPropertyChanged("FooterInfo");
                }
            }
        }
    }

    /// <summary>
    /// FromPointInPage is the click position relative to the header/footer canvas for mouse input,
    /// or a default (0,0) point for touch input.
    /// </summary>
    public class OpenHeaderFooterCommandParams
    {
        public HeaderFooterInfoViewModel HFInfo;
        public System.Windows.Point FromPointInPage;
    }
}
