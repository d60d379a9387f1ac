using System.Collections.Generic;
using quarefen.wordbe;
using WordApp.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job30TrackChangesTests
    {
        /// <summary>
        /// Job 30: a word typed over another while changes are tracked (a slip in it taken back with
        /// Backspace, which records no deletion); rejecting all changes
        /// through the manager the document's track changes view model makes (as DoRejectAllChanges
        /// calls it) gives back the old word, and accepting all keeps the new one; the view's text
        /// change events follow (the new word deleted and the old one inserted, or the text changed).
        /// </summary>
        [Theory]
        [InlineData(false, "The cat sat.", "changed,deleted 4 3,changed,inserted 4 3")]
        [InlineData(true, "The dog sat.", "changed,changed")]
        public void TypedOverWordIsRejectedOrAccepted(bool accept, string expected, string expectedEvents)
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            EditorView editor = presentation.getEditorView();
            editor.insertString((String)"The cat sat.", 0);
            editor.toggleTracking();
            editor.goTo(4, 7);
            editor.insertString((String)"dogs", 0);
            editor.deleteLeft();

            var trackChanges = new WordTrackChangesViewModel(editor, null);
            var events = new TextDocumentChangeEvents(new Job36AccessibilityTests.ImmediateDispatcher());
            var seen = new List<string>();
            events.TextInserted += (at, length) => seen.Add($"inserted {at} {length}");
            events.TextDeleted += (at, length) => seen.Add($"deleted {at} {length}");
            events.TextChanged += () => seen.Add("changed");
            presentation.registerTextChangeListener(events);
            if (accept)
            {
                trackChanges.ManagerTrackChanges.acceptAllChanges();
            }
            else
            {
                trackChanges.ManagerTrackChanges.rejectAllChanges();
            }

            Assert.Equal(expected, editor.getEntireTextStringForIC(0, expected.Length));
            Assert.Equal(expectedEvents, string.Join(",", seen));
        }
    }
}
