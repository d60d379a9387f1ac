using System.Collections.Generic;
using quarefen.wordbe;
using WordApp.DocProperties;
using Xunit;

namespace WordApp.Tests
{
    public class Job11FontTests
    {
        /// <summary>
        /// Job 11: a font size typed in the ribbon's or the dialog's size box (the font properties'
        /// FontSize) reaches the selection rounded to half points; a size out of 1 to 1638 points,
        /// or text that is not a number, changes nothing.
        /// </summary>
        [Theory]
        [InlineData("14", 14f)]
        [InlineData("10.3", 10.5f)]
        [InlineData("0.5", null)]
        [InlineData("1639", null)]
        [InlineData("big", null)]
        public void FontSizeTypedReachesTheSelection(string typed, float? applied)
        {
            EditorView editor = Job13ListsTests.NewDocumentEditor();
            SpanPropertiesEditor span = editor.createSpanPropertiesEditor(false, true);
            float before = span.fontSize.value();
            var sizes = new List<float>();
            var fontSize = new FontSizePropertyViewModel("FontSize", null, size => { sizes.Add(size); editor.setFontSize(size); }, span.fontSize, null);

            fontSize.Execute(typed);

            Assert.Equal(applied.HasValue ? new[] { applied.Value } : new float[0], sizes);
            Assert.Equal(applied ?? before, editor.createSpanPropertiesEditor(false, true).fontSize.value());
        }
    }
}
