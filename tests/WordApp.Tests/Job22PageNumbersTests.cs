using quarefen.wordbe;
using WordApp.Dialogs;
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
