using quarefen.office.iap;
using QuareFen.Office.AppMode;
using Xunit;

namespace WordApp.Tests
{
    public class Job35LockedFeaturesTests
    {
        /// <summary>
        /// Job 35: the premium features, as App registers them (WordLockedFeatures over
        /// WordRelatedFeatures), stay locked after the start, which registers its services with
        /// isPremium: true; only a purchase recorded by the test itself opens them, and they lock
        /// again when it is taken back.
        /// </summary>
        [Theory]
        [InlineData(WordPremiumFeatures.ChangeTracking)]
        [InlineData(WordPremiumFeatures.AddWatermark)]
        [InlineData(WordPremiumFeatures.ColumnActions)]
        [InlineData(WordPremiumFeatures.TableStyling)]
        [InlineData(WordPremiumFeatures.InsertCaption)]
        [InlineData("Threaded Comment")]
        [InlineData("Themes")]
        [InlineData("Format Painter")]
        [InlineData("Print")]
        [InlineData("Export To PDF")]
        public void FeaturesStayLockedUntilTheTestsOwnPurchase(string featureId)
        {
            Assert.False(TestApp.Services.GetInstance<IApplicationMode>().IsPremium);
            var lockedFeatures = new WordLockedFeatures(new WordRelatedFeatures());
            Assert.True(lockedFeatures.IsLocked(featureId));

            InAppPurchases.SetPurchased(InAppPurchases.PremiumProductId, true);
            try
            {
                Assert.False(lockedFeatures.IsLocked(featureId));
            }
            finally
            {
                InAppPurchases.SetPurchased(InAppPurchases.PremiumProductId, false);
            }

            Assert.True(lockedFeatures.IsLocked(featureId));
        }
    }
}
