using quarefen.wordbe;
using WordApp.DocProperties;
using Xunit;

namespace WordApp.Tests
{
    public class Job14StylesTests
    {
        /// <summary>
        /// Job 14: the edit style dialog's font can't be unset (StyleEditViewModel sets
        /// CanUnsetValue false), so an empty font choice leaves the style's font as it is.
        /// </summary>
        [Fact]
        public void StyleFontStaysWhenNoFontIsChosen()
        {
            EditorView editor = Job13ListsTests.NewDocumentEditor();
            SpanPropertiesEditor span = editor.createSpanPropertiesEditor(false, false);
            span.editFont.setValue(EditFont.createFamilyName("Arial"));
            var font = new EditFontPropertyViewModel("EditFont", null, null, null, span.editFont, null, null) { CanUnsetValue = false };

            font.Value = null;
            Assert.Equal("Arial", span.editFont.value().getFontFamilyName());
        }
    }
}
