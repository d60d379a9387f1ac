using quarefen.wordbe;
using WordApp.Utils;
using Xunit;

namespace WordApp.Tests
{
    public class Job16DesignTests
    {
        /// <summary>
        /// Job 16: a colour set applied from the themes sidebar (through the presentation, as
        /// ApplyColorSet does), its undo and its redo each reach the document's change events as a
        /// theme change, on which the sidebar, the styles and the page colour reload; an undo that
        /// leaves the theme alone does not.
        /// </summary>
        [Fact]
        public void ColorSetItsUndoAndRedoRaiseThemeChanged()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            var events = new WordDocumentChangeEvents(new Job36AccessibilityTests.ImmediateDispatcher());
            document.registerChangeListener(events);
            int themeChanges = 0;
            events.ThemeChanged += () => themeChanges++;
            var colors = new UnsignedVector();
            for (uint i = 0; i < 12; i++)
            {
                colors.Add(0xFF000000u | i);
            }

            presentation.setCustomThemeColors("Mine", colors);
            document.Undo();
            Assert.Equal("Office", document.getCurrentThemeInfo()._colorSchemeName);
            document.Redo();
            Assert.Equal("Mine", document.getCurrentThemeInfo()._colorSchemeName);
            Assert.Equal(3, themeChanges);

            presentation.getEditorView().insertString((quarefen.wordbe.String)"text", 0);
            document.Undo();
            Assert.Equal(3, themeChanges);
        }
    }
}
