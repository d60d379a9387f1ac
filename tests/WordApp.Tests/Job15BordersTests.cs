using quarefen.wordbe;
using WordApp.Sidebars.PageBorders;
using Xunit;

namespace WordApp.Tests
{
    public class Job15BordersTests
    {
        /// <summary>
        /// Job 15: the page borders sidebar edits paragraph borders (applied to the selected
        /// paragraphs) or page borders (applied to the document) through its border editors; what
        /// it applies reads back from a fresh editor of the engine.
        /// </summary>
        [Fact]
        public void SidebarAppliesParagraphAndPageBorders()
        {
            EditorView editor = Job13ListsTests.NewDocumentEditor();

            var paragraph = new BorderEditorParagraph { ParagraphPropertiesEditor = editor.createParagraphPropertiesEditor(false) };
            paragraph.TopBorderProp.setValue(Line(BorderStyle.SINGLE));
            paragraph.Apply(editor, ApplyRange.Selection);

            var page = new BorderEditorPage { PageBorderEditor = editor.createPageBorderEditor(true) };
            page.LeftBorderProp.setValue(Line(BorderStyle.DOUBLE));
            page.Apply(editor, ApplyRange.Document);

            var paragraphAgain = new BorderEditorParagraph { ParagraphPropertiesEditor = editor.createParagraphPropertiesEditor(false) };
            var pageAgain = new BorderEditorPage { PageBorderEditor = editor.createPageBorderEditor(true) };
            paragraphAgain.ResetAndRefresh(editor);
            pageAgain.ResetAndRefresh(editor);
            Assert.Equal(BorderStyle.SINGLE, paragraphAgain.TopBorderProp.value().Style);
            Assert.Equal(BorderStyle.DOUBLE, pageAgain.LeftBorderProp.value().Style);
        }

        private static Border Line(BorderStyle style)
        {
            var border = new Border();
            border.setStyle(style);
            return border;
        }
    }
}
