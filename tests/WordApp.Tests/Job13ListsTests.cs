using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe;
using WordApp.Dialogs.BulletsAndNumbering;
using WordApp.DocProperties.Paragraph;
using Xunit;

namespace WordApp.Tests
{
    public class Job13ListsTests
    {
        /// <summary>
        /// A document as the program makes a new one, shown in pages, with two paragraphs typed
        /// and selected.
        /// </summary>
        internal static EditorView NewDocumentEditor(string text = "first\rsecond")
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            EditorView editor = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView();
            editor.insertString((String)text, 0);
            editor.selectAll();
            return editor;
        }

        /// <summary>
        /// Job 13: the number format dialog offers the engine's number styles and shows, for the
        /// placeholders %1 ... %9 of the format, a replacement for each level of the edited list.
        /// </summary>
        [Fact]
        public void NumberFormatOffersStylesAndLevelPlaceholders()
        {
            EditorView editor = NewDocumentEditor();
            List<NumberStylePair> styles = ListDefinition.GetNumberStyles().ToList();
            Assert.Contains(styles, style => style.Style == NumberFormatProperty.DECIMAL);
            Assert.Contains(styles, style => style.Style == NumberFormatProperty.LOWERROMAN);

            using (NumberDefinitionEditor definition = editor.getDefaultMultiLevelListEditor())
            {
                IDictionary<string, string> replacements = ListDefinition.GetLevelsReplacements(definition);

                Assert.Equal(Enumerable.Range(1, 9).Select(level => "%" + level), replacements.Keys);
            }
            Assert.Equal("%1", ListDefinition.GetLevelNumberFormat(0));
        }

        /// <summary>
        /// The lock on the list library is given back when a save is done with it, also while
        /// another instance keeps the machine-wide semaphore open, so the next save takes it.
        /// </summary>
        [Fact]
        public void LibraryLockIsGivenBackAfterASave()
        {
            using (var otherInstance = new BulletsAndNumberingLocker())
            {
                using (var save = new BulletsAndNumberingLocker())
                    Assert.True(save.Lock());
                using (var nextSave = new BulletsAndNumberingLocker())
                    Assert.True(nextSave.Lock());
            }
        }
    }
}
