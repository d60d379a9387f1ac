using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using quarefen.wordbe;
using WordApp.Utils;
using WordApp.ViewModels;
using Xunit;

namespace WordApp.Tests
{
    public class Job36AccessibilityTests
    {
        /// <summary>
        /// Runs each posted action at once.
        /// </summary>
        internal class ImmediateDispatcher : IDispatcher
        {
            public void Invoke(Action action) => action();
            public TResult Invoke<TResult>(Func<TResult> callback, DispatcherPriority priority) => callback();
            public IDispatcherOperation BeginInvoke(Action action) { action(); return null; }
            public IDispatcherOperation BeginInvoke(DispatcherPriority priority, Action action) => BeginInvoke(action);
            public IDispatcherOperation BeginInvoke(Action action, DispatcherPriority priority) => BeginInvoke(action);
        }

        /// <summary>
        /// Job 36: the text change events the view model registers with its presentation (which
        /// the automation peer raises as text changed and the text ranges follow) come for typing,
        /// deleting and undoing, and for click and type's new paragraphs and their undo (job 7).
        /// </summary>
        [Fact]
        public void TypingDeletingAndUndoRaiseTextEvents()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            EditorView editor = presentation.getEditorView();
            var events = new TextDocumentChangeEvents(new ImmediateDispatcher());
            var seen = new List<string>();
            events.TextInserted += (at, length) => seen.Add($"inserted {at} {length}");
            events.TextDeleted += (at, length) => seen.Add($"deleted {at} {length}");
            events.TextChanged += () => seen.Add("changed");
            presentation.registerTextChangeListener(events);

            editor.insertString((quarefen.wordbe.String)"Hello world", 0);
            editor.goTo(0, 6);
            editor.deleteRight();
            document.Undo();
            presentation.insertParBreaksAndIndentationOnViewPointAndHitCursor(300, 200, null, null);
            presentation.undoLastInsertParBreaksAndIndentation();

            Assert.Equal(new[] { "changed", "inserted 0 11", "changed", "deleted 0 6", "changed",
                "changed", "inserted 11 5", "changed", "deleted 11 5" }, seen);
        }

        /// <summary>
        /// Job 36 with job 10: replace all raises the text events for each match replaced, as
        /// the find and replace dialog runs it through the presentation's find controller.
        /// </summary>
        [Fact]
        public void ReplaceAllRaisesTextEvents()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            presentation.getEditorView().insertString((quarefen.wordbe.String)"a cat and a cat", 0);
            var events = new TextDocumentChangeEvents(new ImmediateDispatcher());
            var seen = new List<string>();
            events.TextInserted += (at, length) => seen.Add($"inserted {at} {length}");
            events.TextDeleted += (at, length) => seen.Add($"deleted {at} {length}");
            presentation.registerTextChangeListener(events);
            WBEWordDocFindController finder = presentation.createWBEWordDocFindController(new WBEWordDocFindListener(), false);
            finder.setSearchPattern("cat");
            finder.startFinder(DocumentEditorTextId.mainText, -1, 0, -1);

            finder.replaceAll("dog!", 0);

            Assert.Equal(new[] { "deleted 2 3", "inserted 2 4", "deleted 13 3", "inserted 13 4" }, seen);
        }

        /// <summary>
        /// Job 36 with issue 27: a row inserted in a table raises the text events for its cells, as
        /// inserting the table does (Insert Row Below in the first row).
        /// </summary>
        [Fact]
        public void InsertingATableRowRaisesTextEvents()
        {
            WBEWordDocument document = WBEWordDocumentFactory.newDocument(string.Empty, string.Empty, 0);
            WBEPagesPresentation presentation = document.createPagesPresentation(new WBEPagesPresentationDelegate(), 96);
            EditorView editor = presentation.getEditorView();
            editor.insertTable(2, 2);
            editor.insertString((quarefen.wordbe.String)"One", 0);
            var events = new TextDocumentChangeEvents(new ImmediateDispatcher());
            var seen = new List<string>();
            events.TextInserted += (at, length) => seen.Add($"inserted {at} {length}");
            events.TextDeleted += (at, length) => seen.Add($"deleted {at} {length}");
            presentation.registerTextChangeListener(events);

            editor.insertTableRows(false);

            Assert.Equal(new[] { "inserted 5 2" }, seen);
        }
    }
}
