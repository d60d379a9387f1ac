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
        /// change events follow (the old word inserted after the new one, which is then deleted, or
        /// the text changed).
        /// </summary>
        [Theory]
        [InlineData(false, "The cat sat.", "changed,inserted 7 3,changed,deleted 4 3")]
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

        /// <summary>
        /// Job 30: a word typed key by key over another, two Backspaces and a deletion over part of
        /// the typed word and the text before it, all tracked; rejecting all changes gives back the
        /// text as it was, letters in their order and nothing of the typed word.
        /// </summary>
        [Fact]
        public void TypingAndDeletionsAreAllRejected()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            EditorView editor = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96).getEditorView();
            editor.insertString((String)"The cat sat.", 0);
            editor.toggleTracking();
            editor.goTo(4, 7);
            editor.insertString((String)"d", 0);
            editor.insertString((String)"o", 0);
            editor.insertString((String)"g", 0);
            editor.goTo(11, 11);
            editor.deleteLeft();
            editor.deleteLeft();
            editor.goTo(2, 6);
            editor.deleteLeft();
            Assert.Equal("Thg s.", editor.getEntireTextStringForIC(0, 6));

            new WordTrackChangesViewModel(editor, null).ManagerTrackChanges.rejectAllChanges();

            Assert.Equal("The cat sat.", editor.getEntireTextStringForIC(0, 12));
        }
    }
}
