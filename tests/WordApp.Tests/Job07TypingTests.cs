using System.Collections.Generic;
using quarefen.wordbe;
using WordApp.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job07TypingTests
    {
        /// <summary>
        /// Job 7: a double-click below the text (click and type) adds empty paragraphs down to it, and
        /// the drag it turns into takes them back (WordBasePresenterViewModel's mouse handling); the
        /// text change events the view model registers with its presentation come for both, with
        /// their positions.
        /// </summary>
        [Fact]
        public void ClickAndTypeAndItsUndoRaiseTextEvents()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            var events = new TextDocumentChangeEvents(new Job36AccessibilityTests.ImmediateDispatcher());
            var seen = new List<string>();
            events.TextInserted += (at, length) => seen.Add($"inserted {at} {length}");
            events.TextDeleted += (at, length) => seen.Add($"deleted {at} {length}");
            presentation.registerTextChangeListener(events);

            presentation.handleText("Hello", 0);
            presentation.insertParBreaksAndIndentationOnViewPointAndHitCursor(300, 200, null, null);
            presentation.undoLastInsertParBreaksAndIndentation();

            Assert.Equal(new[] { "inserted 0 5", "inserted 5 5", "deleted 5 5" }, seen);
            Assert.Equal(6, presentation.getEditorView().getTextLength());
        }
    }
}
