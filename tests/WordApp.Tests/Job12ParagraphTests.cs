using quarefen.wordbe;
using WordApp.DocProperties;
using Xunit;

namespace WordApp.Tests
{
    public class Job12ParagraphTests
    {
        /// <summary>
        /// Job 12: the paragraph dialog's special indent, made over the selection's paragraph
        /// properties editor as ParagraphPropertiesViewModel.FirstLineIndent makes it (that view model
        /// needs PresentationCore): a hanging indent moves the stored left indent out by its amount,
        /// once even when Hanging is chosen again, while the left indent shown stays where the user
        /// put it, and turning it into a first-line indent moves it back.
        /// </summary>
        [Fact]
        public void HangingIndentKeepsTheShownLeftIndent()
        {
            EditorView editor = Job13ListsTests.NewDocumentEditor();
            ParagraphPropertiesEditor paragraph = editor.createParagraphPropertiesEditor(false);
            paragraph.leftIndent.setValue(720f);
            paragraph.firstLineIndent.setValue(0f);
            var special = new FirstLineIndentPropertyViewModel("FirstLineIndent", null, paragraph.firstLineIndent, paragraph.leftIndent, null);

            special.SelectedListItem = (int)FirstLineIndentPropertyViewModel.FirstLineIndent.Hanging;
            special.FirstLineIndentValue = 360f;
            Assert.Equal((720f, 1080f, -360f), (special.LeftIndentValue.Value, paragraph.leftIndent.value(), paragraph.firstLineIndent.value()));
            special.SelectedListItem = (int)FirstLineIndentPropertyViewModel.FirstLineIndent.Hanging;
            Assert.Equal(1080f, paragraph.leftIndent.value());

            special.SelectedListItem = (int)FirstLineIndentPropertyViewModel.FirstLineIndent.FirstLine;
            Assert.Equal((720f, 360f), (paragraph.leftIndent.value(), paragraph.firstLineIndent.value()));
        }
    }
}
