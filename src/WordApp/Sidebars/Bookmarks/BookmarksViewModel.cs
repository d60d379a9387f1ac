/*
 * Keeps the sidebar's bookmark list in step with the main document. The constructor creates a
 * change listener and hands it to a bookmark manager built from the main document. It also watches
 * the document view model so the manager follows the active editing view. Change callbacks rebuild
 * the list on the UI dispatcher. Dispose stops and releases the manager and drops the document
 * reference.
 */
namespace WordApp.Sidebars.Bookmarks;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using quarefen.wordbe;
using MiraLor;

/// <summary>
/// Forwards the manager's change callback to the view model; the null-conditional call makes it a
/// no-op when no view model is held.
/// </summary>
internal class WordDocumentBookmarkChangeListener : IWBEBookmarkManagerListener
{
    private BookmarksViewModel Bookmarks { get; set; }

    public WordDocumentBookmarkChangeListener(BookmarksViewModel bookmarks)
    {
        this.Bookmarks = bookmarks;
    }

    public override void onBookmarksChanged()
    {
        this.Bookmarks?.OnBookmarksChanged();
    }
}

public class BookmarksViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Replaced as a whole on each rebuild, never changed in place, so the reference check in the
    /// setter raises PropertyChanged every time.
    /// </summary>
    private List<Bookmark> _bookmarks;
    private WordDocumentViewModel _documentVM;
    private bool disposedValue;
    private readonly WordDocumentBookmarkChangeListener _listener;

    public List<Bookmark> Bookmarks
    {
        get
        {
            return this._bookmarks;
        }

        set
        {
            if (this._bookmarks != value)
            {
                this._bookmarks = value;
                this.NotifyPropertyChanged(nameof(this.Bookmarks));
            }
        }
    }

    public WBEBookmarkManager BookmarkManager { get; private set; }

    public BookmarksViewModel(WordDocumentViewModel documentVM)
    {
        this._documentVM = documentVM;
        this._listener = new WordDocumentBookmarkChangeListener(this);
        // The listener has to be created first because it is passed in when the manager is
        // created.
        this.BookmarkManager = this._documentVM.MainWordDocument.createBookmarkManager(this._listener);
        documentVM.PropertyChanged += this.WordDocumentViewModel_PropertyChanged;
    }

    private void WordDocumentViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(WordDocumentViewModel.ActiveEditingViewModel))
        {
            this.UpdateActiveView();
        }
    }

    public void OnBookmarksChanged()
    {
        // Queues the rebuild on the UI dispatcher at Background priority. The null check runs when
        // the queued work executes, so a Dispose in between, which clears _documentVM, turns the
        // rebuild into a no-op.
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
        {
            if (this._documentVM?.MainWordDocument is not null)
            {
                using (BookmarksVector vector = this._documentVM.MainWordDocument.getBookmarks())
                {
                    // ToList runs the projection while the vector is still alive; the using block
                    // disposes the vector only after the new list exists.
                    this.Bookmarks = vector.Select(book => new Bookmark(book)).ToList();
                }
            }
        }));
    }

    public void UpdateActiveView()
    {
        // Passes null to the manager when there is no active editing view model or it has no
        // Model.
        this.BookmarkManager?.setActiveEditingPresentation(this._documentVM?.ActiveEditingViewModel?.Model);
    }

    internal string LastInsertedBookmarkName { get; set; }

    internal void InsertBookmark(string bookmarkName)
    {
        // The name is recorded before the manager is asked to insert the bookmark.
        this.LastInsertedBookmarkName = bookmarkName;
        this.BookmarkManager.insertBookmark(bookmarkName);
    }

    /// <summary>
    /// disposedValue makes repeat calls no-ops. The same steps run whether this is called from
    /// Dispose or from the finalizer, and the manager is stopped before it is disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!this.disposedValue)
        {
            this.BookmarkManager?.stop();
            this.BookmarkManager?.Dispose();
            this.BookmarkManager = null;
            this._documentVM = null;

            this.disposedValue = true;
        }
    }

    ~BookmarksViewModel()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        this.Dispose(disposing: false);
    }

    public void Dispose()
    {
        // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
        this.Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
