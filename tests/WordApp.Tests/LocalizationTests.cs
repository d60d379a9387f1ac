using Xunit;

namespace WordApp.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// The engine's localizer (WinLocalizer, which App hands to the engine) finds a label by its key
        /// in the application's strings, and gives the engine an empty string for a key with no entry.
        /// </summary>
        [Fact]
        public void EngineGetsTheLabelOfAKeyAndEmptyForAMissingOne()
        {
            var localizer = new WinLocalizer();

            Assert.Equal("Edit", localizer.localizeString("miEditMenu"));
            Assert.Equal("", localizer.localizeString("NoSuchKeyInTheStrings"));
        }
    }
}
