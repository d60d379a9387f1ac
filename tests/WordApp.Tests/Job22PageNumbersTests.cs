using System.Linq;
using quarefen.wordbe;
using WordApp.Dialogs;
using WordApp.PageView;
using Xunit;

namespace WordApp.Tests
{
    public class Job22PageNumbersTests
    {
        /// <summary>
        /// Job 22: the page numbers dialog starts in the header at 1 in decimals, and each number
        /// format it offers is the engine's format of that kind, which it passes on when inserting;
        /// a first page the format can show passes its check.
        /// </summary>
        [Theory]
        [InlineData(NumberFormats.Decimal, NumberFormatProperty.DECIMAL, 0)]
        [InlineData(NumberFormats.UppercaseRoman, NumberFormatProperty.UPPERROMAN, 3999)]
        [InlineData(NumberFormats.LowercaseRoman, NumberFormatProperty.LOWERROMAN, 1)]
        [InlineData(NumberFormats.UppercaseLetter, NumberFormatProperty.UPPERLETTER, 780)]
        [InlineData(NumberFormats.LowercaseLetter, NumberFormatProperty.LOWERLETTER, 2)]
        [InlineData(NumberFormats.NumberInDash, NumberFormatProperty.NUMBERINDASH, 12)]
        public void PageNumberFormatsAreTheEnginesAndTheirFirstPagesPass(NumberFormats format, NumberFormatProperty engineFormat, int firstPage)
        {
            var pageNumbers = new InsertPageNumbersViewModel();
            Assert.True(pageNumbers.InsertInHeader);
            Assert.Equal(NumberFormats.Decimal, pageNumbers.NumberFormat);
            Assert.Equal(1, pageNumbers.StartingPage);
            Assert.Contains(format, pageNumbers.NumberFormatItems);

            pageNumbers.NumberFormat = format;
            pageNumbers.StartingPage = firstPage;

            Assert.Equal(engineFormat, pageNumbers.GetNumberFormat());
            Assert.True(pageNumbers.Validate());
        }

        /// <summary>
        /// Job 22: the footer is the second location, a format given by the engine (the numbering
        /// of the section) reads back as the dialog's, and a negative first page is kept at 0.
        /// </summary>
        [Fact]
        public void LocationAndFormatReadBackAndFirstPageIsNeverNegative()
        {
            var pageNumbers = new InsertPageNumbersViewModel();

            pageNumbers.SetLocation(false);
            pageNumbers.SetNumberFormat(NumberFormatProperty.LOWERLETTER);
            pageNumbers.StartingPage = -5;

            Assert.False(pageNumbers.InsertInHeader);
            Assert.Equal(NumberFormats.LowercaseLetter, pageNumbers.NumberFormat);
            Assert.Equal(0, pageNumbers.StartingPage);
        }

        /// <summary>
        /// Job 22: with Different First Page and Different Odd and Even Pages on, the header info
        /// of each page of a three-page document, made as the page view makes it from the page's
        /// header (WordPagesViewModel.CreateHFInfo; WordPagesViewModel itself needs
        /// PresentationFramework), is titled as the first, an even and an odd page's header, and
        /// text typed in the first page's header stays out of the second page's.
        /// </summary>
        [Fact]
        public void EachPageTakesTheHeaderOfItsType()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation pages = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            EditorView editor = pages.getEditorView();
            editor.insertString((String)"one", 0);
            editor.insertTextBreak((String)"\uE000");
            editor.insertString((String)"two", 0);
            editor.insertTextBreak((String)"\uE000");
            editor.toggleFirstPageHeaderFooter(0, false);
            editor.toggleDifferentEvenOddPagesInDocument();
            pages.startEditTextOfSubdocument(pages.createHeaderFooter(0, true), new WBEWebPresentationDelegate())
                .asSingleRectPresentation().getEditorView().insertString((String)"FIRSTHDR", 0);
            pages.stopEditSubDocument();

            SubDocumentInfo[] headers = Enumerable.Range(0, 3).Select(page => pages.getHeaderFooterInfoForPage(page).headerInfo).ToArray();
            string[] titles = headers.Select((info, page) => new HeaderFooterInfoViewModel(page, info.isHeaderSubDocInfo(), info.getHeaderFooterType(),
                info.getIsFirstPage(), info.getIsEvenOddPages(), info.getIsLinkedToPrev(), info.getCanLinkToPrev(), info.getTextOffset(), false).Title).ToArray();

            Assert.Equal(new[] { "First Page Header", "Even Page Header", "Odd Page Header" }, titles);
            Assert.Equal("FIRSTHDR", pages.getSubDocumentPlainText(headers[0]));
            Assert.Equal("", pages.getSubDocumentPlainText(headers[1]));
        }

        /// <summary>
        /// Job 22: the header and footer position dialog refuses a negative distance and shows 0
        /// in its place, so that OK confirms a valid one.
        /// </summary>
        [Theory]
        [InlineData(720, 360, true, 720, 360)]
        [InlineData(-1, 360, false, 0, 360)]
        [InlineData(720, -20, false, 720, 0)]
        public void HeaderAndFooterPositionsCannotBeNegative(int header, int footer, bool valid, int headerAfter, int footerAfter)
        {
            var positions = new HeaderFooterPositionsViewModel { HeaderPosition = header, FooterPosition = footer };

            Assert.Equal(valid, positions.ValidateData());
            Assert.Equal(headerAfter, positions.HeaderPosition);
            Assert.Equal(footerAfter, positions.FooterPosition);
        }
    }
}
