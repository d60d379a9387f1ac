using quarefen.wordbe;
using WordApp.Dialogs.FormatShape;
using Xunit;

namespace WordApp.Tests
{
    public class Job19ShapeLinesTests
    {
        /// <summary>
        /// Job 19: the format shape dialog's line weight offers the preset weights (1/4 to 6 pt);
        /// a shape's line heavier than them shows as one extra entry after them, while its box
        /// keeps the real weight.
        /// </summary>
        [Theory]
        [InlineData(1.0f, 1.0, 9)]
        [InlineData(8.0f, 6.01, 10)]
        public void LineWeightOffersPresetsAndAHeavierLine(float weight, double selected, int entries)
        {
            var property = new FloatOptionalProperty();
            property.setValue(weight);

            var lineWeight = new LineWidthPropertyViewModel("LineWidth", null, null, property, null);

            Assert.Equal(weight, lineWeight.Value);
            Assert.Equal(selected, lineWeight.SelectedLineWeight);
            Assert.Equal(entries, lineWeight.LineWeights.Count);
            Assert.Contains(selected, lineWeight.LineWeights);
        }
    }
}
