using quarefen.wordbe;
using Xunit;

namespace WordApp.Tests
{
    public class Job30TrackChangesTests
    {
        /// <summary>
        /// Job 30: a word typed over another while changes are tracked; rejecting all changes
        /// through the manager the document's track changes view model makes (as DoRejectAllChanges
        /// calls it) gives back the old word, and accepting all keeps the new one.
        /// </summary>
        [Theory]
        [InlineData(false, "The cat sat.")]
        [InlineData(true, "The dog sat.")]
        public void TypedOverWordIsRejectedOrAccepted(bool accept, string expected)
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            EditorView editor = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView();
            editor.insertString((String)"The cat sat.", 0);
            editor.toggleTracking();
            editor.goTo(4, 7);
            editor.insertString((String)"dog", 0);

            var trackChanges = new WordTrackChangesViewModel(editor, null);
            if (accept)
            {
                trackChanges.ManagerTrackChanges.acceptAllChanges();
            }
            else
            {
                trackChanges.ManagerTrackChanges.rejectAllChanges();
            }

            Assert.Equal(expected, editor.getEntireTextStringForIC(0, expected.Length));
        }
    }
}
