// Stands in for the native document engine: the bookmarks of a document.
using System;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Inserts, finds, goes to and removes bookmarks; tells its listener when they change.
    /// </summary>
    public partial class WBEBookmarkManager : EngineObject
    {
        private readonly WBEWordDocument _document;
        private IWBEBookmarkManagerListener _listener;
        private WBEDocPresentation _presentation;

        internal WBEBookmarkManager(WBEWordDocument document, IWBEBookmarkManagerListener listener)
        {
            _document = document;
            _listener = listener;
            // The listener hears of the bookmarks the document starts with, and of each change of
            // them (an undo or redo too).
            Model.Changed += (sender, e) => ReportIfChanged();
            ReportIfChanged();
        }

        private string _reportedNames;

        private void ReportIfChanged()
        {
            string names = string.Join("\n", Model.Bookmarks.Select(b => b.Name));
            if (names != _reportedNames)
            {
                _reportedNames = names;
                _listener?.onBookmarksChanged();
            }
        }

        private TextDocument Model => _document.Model;

        public void setActiveEditingPresentation(WBEDocPresentation presentation)
        {
            _presentation = presentation;
        }

        private EditorView Editor => (_presentation ?? _document.Presentations.FirstOrDefault())?.getEditorView();

        /// <summary>
        /// Bookmarks the selection under a name (an existing bookmark of that name moves).
        /// </summary>
        public void insertBookmark(string bookmarkName)
        {
            EditorView editor = Editor;
            if (editor == null || string.IsNullOrWhiteSpace(bookmarkName) || !editor.IsMain)
            {
                return;
            }
            editor.Change("Bookmark", () =>
            {
                Model.Bookmarks.RemoveAll(b => string.Equals(b.Name, bookmarkName, StringComparison.OrdinalIgnoreCase));
                Model.Bookmarks.Add(new BookmarkRecord { Name = bookmarkName, Start = editor.SelectionStart, End = editor.SelectionEnd, Hidden = bookmarkName.StartsWith("_") });
            });
            Changed();
        }

        public Bookmark getBookmarkFromName(string bookmarkName)
        {
            BookmarkRecord record = Model.Bookmarks.FirstOrDefault(b => string.Equals(b.Name, bookmarkName, StringComparison.OrdinalIgnoreCase));
            return record == null ? null : new Bookmark(record);
        }

        /// <summary>
        /// Selects the bookmarked range.
        /// </summary>
        public void goToBookmark(Bookmark bookmark, IDocumentViewManager viewManager)
        {
            BookmarkRecord record = Model.Bookmarks.FirstOrDefault(b => b.Name == bookmark?.name);
            if (record == null)
            {
                return;
            }
            if (viewManager != null)
            {
                viewManager.startEditOfMainText(new TDTextRange(record.Start, record.End));
            }
            else
            {
                (_document.Presentations.FirstOrDefault(p => p.getEditorView().IsMain))?.getEditorView().goTo(record.Start, record.End);
            }
        }

        public void removeBookmarks(BookmarksVector bookmarks)
        {
            if (bookmarks == null || bookmarks.Count == 0)
            {
                return;
            }
            Model.BeginChange("Remove bookmarks");
            Model.Bookmarks.RemoveAll(b => bookmarks.Any(x => x.name == b.Name));
            Model.EndChange();
            Changed();
        }

        private void Changed()
        {
            _document.NotifyChange(ChangeType.BookmarksChanged);
        }

        public void stop()
        {
            _listener = null;
        }
    }
}
