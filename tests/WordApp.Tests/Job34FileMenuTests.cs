using System;
using System.Linq;
using MiraLor.Controls.Dialogs.TipOfTheDay;
using MiraLor.Controls.FileMenuWindow.Settings.ViewModels;
using WordApp.ViewModels.FileMenu.Settings;
using Xunit;

namespace WordApp.Tests
{
    public class Job34FileMenuTests
    {
        /// <summary>
        /// Job 34: each tip of the day, as App lists them (WordTipsOfTheDay over
        /// WordRelatedFeatures), builds with the related features of its premium feature (an id
        /// without a case there would throw).
        /// </summary>
        [Fact]
        public void EveryTipOfTheDayBuildsWithItsRelatedFeatures()
        {
            var tips = new WordTipsOfTheDay(new WordRelatedFeatures());

            foreach (Func<TipOfTheDayViewModel> tip in tips.Tips.Values)
            {
                Assert.NotEmpty(tip().RelatedFeatureKeys);
            }
        }

        /// <summary>
        /// Job 34: the tip shown at start is the one after the last shown, and the first one
        /// after the last tip.
        /// </summary>
        [Theory]
        [InlineData(0, 1)]
        [InlineData(6, 7)]
        [InlineData(14, 1)]
        public void TheNextTipFollowsTheLastShown(int lastShown, int expected)
        {
            var tips = new WordTipsOfTheDay(new WordRelatedFeatures());

            Assert.NotNull(tips.GetNextTip(lastShown, out int number));
            Assert.Equal(expected, number);
        }

        /// <summary>
        /// Job 34: the settings page of the file menu (App.GetFileMenuSettings) ends with the
        /// entry that resets the document defaults, after a separator.
        /// </summary>
        [Fact]
        public void SettingsPageEndsWithResetDefaults()
        {
            FileMenuSettingsViewModel settings = new WordFileMenuSettingsViewModel(false, false);

            Assert.IsType<ResetDefaultsViewModel>(settings.Options.Last());
            Assert.IsType<SeparatorViewModel>(settings.Options[settings.Options.Count - 2]);
        }
    }
}
