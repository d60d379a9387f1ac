using System.Linq;
using quarefen.wordbe;
using WordApp.DocProperties;
using Xunit;

namespace WordApp.Tests
{
    public class Job25CaptionTests
    {
        /// <summary>
        /// Job 25: the caption numbering dialog offers the engine's number styles except "none"
        /// (a caption is always numbered) and starts on the caption's current format; a format it
        /// does not offer leaves nothing chosen.
        /// </summary>
        [Theory]
        [InlineData(NumberFormatProperty.DECIMAL, true)]
        [InlineData(NumberFormatProperty.UPPERROMAN, true)]
        [InlineData(NumberFormatProperty.NONE, false)]
        public void NumberingOffersEveryStyleButNoneAndStartsOnTheCurrent(NumberFormatProperty current, bool chosen)
        {
            var numbering = new CaptionNumberingViewModel(current);

            Assert.DoesNotContain(numbering.NumberStyles, style => style.Style == NumberFormatProperty.NONE);
            Assert.Equal(ListDefinitions.getDefaultListStyles().Count(style => style.first != NumberFormatProperty.NONE), numbering.NumberStyles.Count);
            Assert.Equal(chosen ? current : (NumberFormatProperty?)null, numbering.SelectedNumberStyle?.Style);
        }
    }
}
