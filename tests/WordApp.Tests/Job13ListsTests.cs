using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe;
using WordApp.Dialogs.BulletsAndNumbering;
using WordApp.DocProperties;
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
        /// Job 13: the ribbon's bullets, numbering and multilevel buttons put the selected paragraphs
        /// into the engine's default list of that kind through the paragraph properties' lists
        /// editor (BulletsAndNumberingViewModel.ApplyOrRemoveList: insert, then update), and take
        /// them out again; every change tells the paragraph properties to refresh their list flags.
        /// </summary>
        [Theory]
        [InlineData(EditorView.NumberingType.Bullet)]
        [InlineData(EditorView.NumberingType.Numbering)]
        [InlineData(EditorView.NumberingType.MultiLevel)]
        public void ListButtonsApplyAndRemoveTheDefaultList(EditorView.NumberingType type)
        {
            EditorView editor = NewDocumentEditor();
            int updates = 0;
            IListsEditor lists = ListsEditorFactory.GetListsEditor(editor, () => updates++);

            using (NumberDefinitionEditor definition = editor.getDefaultNumberDefinitionEditor(type))
            {
                lists.InsertList(definition, type);
            }
            lists.UpdateList();
            Assert.Equal(type, editor.getCurrentNumberingType());
            Assert.True(editor.getCurrentListId() >= 0);

            lists.RemoveList();
            lists.UpdateList();
            Assert.Equal(EditorView.NumberingType.NoNumbering, editor.getCurrentNumberingType());
            Assert.Equal(2, updates);
        }

        /// <summary>
        /// Job 13: the number format dialog offers the engine's number styles and shows, for the
        /// placeholders %1 ... %9 of the format, the number each level of the edited list writes.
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
                Assert.Equal(definition.getEditorForLevel(2).getNumberingStylePreviewText(), replacements["%3"]);
            }
            Assert.Equal("%1", ListDefinition.GetLevelNumberFormat(0));
        }
    }
}
