using System.Collections.Generic;
using MiraLor.Controls.Dialogs.TipOfTheDay;
using Xunit;

namespace WordApp.Tests
{
    public class Job34FileMenuTests
    {
        /// <summary>
        /// Job 34: the tips of the day as App lists them (WordTipsOfTheDay over WordRelatedFeatures),
        /// walked as the start shows them (MSApplication.ShowNextTipOfTheDay: the tip after the last
        /// shown): each comes in turn with its title, message and the related features of its
        /// premium feature, and after the last the first comes again.
        /// </summary>
        [Fact]
        public void TipsComeInTurnWithTheirTextsAndRelatedFeatures()
        {
            ITipsOfTheDay tips = new WordTipsOfTheDay(new WordRelatedFeatures());
            var shown = new List<int>();
            int number = 0;

            for (int day = 0; day < 15; day++)
            {
                TipOfTheDayViewModel tip = tips.GetNextTip(number, out number);
                Assert.NotEqual(tip.TitleKey, tip.Title);
                Assert.NotEqual(tip.MessageKey, tip.Message);
                Assert.NotEmpty(tip.RelatedFeatures);
                shown.Add(number);
            }

            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 1 }, shown);
        }
    }
}
