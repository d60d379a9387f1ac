// Stands in for the native document engine: the comments of a document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Adds, answers, changes and deletes the comments of a document and keeps its listener told
    /// of its threads: a thread is a comment on the main text and its replies; threads are in
    /// the order of their anchors. After every change of the document it compares the threads
    /// with the ones the listener knows and reports the differences.
    /// </summary>
    public partial class WBECommentsManager : EngineObject
    {
        private sealed class ThreadState
        {
            public int Id;
            public int PageIndex;
            public double Y;
            public string Text;
            public List<KeyValuePair<int, string>> Replies = new List<KeyValuePair<int, string>>();

            public CommentsManagerListener.CommentThreadInfo Info()
            {
                return new CommentsManagerListener.CommentThreadInfo(Id, PageIndex, Y, Replies.Select(r => r.Key).ToList());
            }
        }

        private readonly WBEPagesPresentation _presentation;
        private CommentsManagerListener _listener;
        private List<ThreadState> _known = new List<ThreadState>();
        private bool _syncPosted;

        internal WBECommentsManager(WBEPagesPresentation presentation)
        {
            _presentation = presentation;
            Document.Changed += (sender, args) => { if (!_syncPosted) Sync(); };
        }

        private TextDocument Document => _presentation.Document;

        /// <summary>
        /// Sets the listener; with <paramref name="notifyExisting"/> it is told of every thread
        /// there is now.
        /// </summary>
        public void setListener(CommentsManagerListener listener, bool notifyExisting)
        {
            _listener = listener;
            _known = notifyExisting ? new List<ThreadState>() : Threads();
            Sync();
        }

        public bool hasComments()
        {
            return Document.Comments.Count > 0;
        }

        /// <summary>
        /// Adds a comment on the selection of the main text (on the word at the cursor when
        /// nothing is selected); answers its id. The listener hears of it afterwards, on the UI
        /// thread, so that the caller knows the id by then.
        /// </summary>
        public int addComment(string text, int languageCode)
        {
            EditorView editor = _presentation.Editor;
            int start = editor.SelectionStart;
            int end = editor.SelectionEnd;
            if (start == end)
            {
                TDTextRange word = editor.WordAt(start);
                start = word.getStartPosition();
                end = word.getEndPosition();
            }
            int id = 0;
            _syncPosted = true;
            Change("Comment", () =>
            {
                id = Document.NextId();
                Document.Comments.Add(new CommentRecord { Id = id, Start = start, End = end, Author = Document.Author, Text = text ?? string.Empty });
            });
            _syncPosted = false;
            _presentation.PostOnUiThread(Sync);
            return id;
        }

        /// <summary>
        /// Answers a comment (or the thread of a reply); answers the reply's id.
        /// </summary>
        public int replyToComment(int parentId, string text, int languageCode)
        {
            CommentRecord parent = Find(parentId);
            if (parent == null)
            {
                return WordBEDotNet.INVALID_OBJECT_ID;
            }
            CommentRecord thread = parent.ParentId >= 0 ? Find(parent.ParentId) ?? parent : parent;
            int id = 0;
            Change("Reply", () =>
            {
                id = Document.NextId();
                Document.Comments.Add(new CommentRecord
                {
                    Id = id, ParentId = thread.Id, Start = thread.Start, End = thread.End, Author = Document.Author, Text = text ?? string.Empty
                });
            });
            return id;
        }

        public void changeCommentText(int commentId, string text, int languageCode)
        {
            if (Find(commentId) != null)
            {
                Change("Comment", () => Find(commentId).Text = text ?? string.Empty);
            }
        }

        /// <summary>
        /// Deletes a comment; a comment that starts a thread takes its replies with it.
        /// </summary>
        public void deleteComment(int commentId)
        {
            if (Find(commentId) != null)
            {
                Change("DeleteComment", () => Document.Comments.RemoveAll(c => c.Id == commentId || c.ParentId == commentId));
            }
        }

        public void deleteAllComments()
        {
            if (Document.Comments.Count > 0)
            {
                Change("DeleteComments", () => Document.Comments.Clear());
            }
        }

        /// <summary>
        /// Deletes the threads anchored on a page.
        /// </summary>
        public void deleteCommentsForPage(uint page)
        {
            List<int> ids = Document.Comments.Where(c => c.ParentId < 0 && Document.PageOf(c.Start) == page).Select(c => c.Id).ToList();
            if (ids.Count > 0)
            {
                Change("DeleteComments", () => Document.Comments.RemoveAll(c => ids.Contains(c.Id) || ids.Contains(c.ParentId)));
            }
        }

        public WBECommentInfo getCommentContentInfo(int commentId)
        {
            return new WBECommentInfo(Find(commentId));
        }

        private CommentRecord Find(int id)
        {
            return Document.Comments.FirstOrDefault(c => c.Id == id);
        }

        private void Change(string name, Action change)
        {
            Document.BeginChange(name);
            change();
            Document.EndChange();
        }

        /// <summary>
        /// The threads as the document has them now.
        /// </summary>
        private List<ThreadState> Threads()
        {
            List<ThreadState> threads = new List<ThreadState>();
            foreach (CommentRecord comment in Document.Comments.Where(c => c.ParentId < 0).OrderBy(c => c.Start).ThenBy(c => c.Id))
            {
                int page = Document.PageOf(comment.Start);
                Point anchor = _presentation.PositionTw(comment.Start);
                threads.Add(new ThreadState
                {
                    Id = comment.Id,
                    PageIndex = page,
                    Y = anchor.Y - _presentation.PageRectTw(page).Y,
                    Text = comment.Text,
                    Replies = Document.Comments.Where(c => c.ParentId == comment.Id).OrderBy(c => c.Date).ThenBy(c => c.Id)
                        .Select(c => new KeyValuePair<int, string>(c.Id, c.Text)).ToList()
                });
            }
            return threads;
        }

        /// <summary>
        /// Tells the listener how the threads differ from the ones it knows.
        /// </summary>
        private void Sync()
        {
            CommentsManagerListener listener = _listener;
            if (listener == null)
            {
                return;
            }
            List<ThreadState> now = Threads();
            List<ThreadState> known = _known;
            for (int i = known.Count - 1; i >= 0; i--)
            {
                if (!now.Any(t => t.Id == known[i].Id))
                {
                    ThreadState gone = known[i];
                    known.RemoveAt(i);
                    listener.OnThreadRemoved(i, gone.Id, gone.PageIndex);
                }
            }
            for (int i = 0; i < now.Count; i++)
            {
                ThreadState thread = now[i];
                int j = known.FindIndex(t => t.Id == thread.Id);
                if (j < 0)
                {
                    known.Insert(i, thread);
                    listener.OnThreadAdded(i, thread.Info());
                    continue;
                }
                if (j != i)
                {
                    ThreadState moved = known[j];
                    known.RemoveAt(j);
                    known.Insert(i, moved);
                    listener.OnThreadMoved(j, i);
                }
                ThreadState old = known[i];
                known[i] = thread;
                if (old.PageIndex != thread.PageIndex || old.Y != thread.Y)
                {
                    listener.OnThreadPositionChanged(i, thread.Info(), old.Info());
                }
                if (old.Text != thread.Text)
                {
                    listener.OnThreadContentChanged(i);
                }
                SyncReplies(listener, i, old.Replies, thread.Replies);
            }
            _known = known;
        }

        private static void SyncReplies(CommentsManagerListener listener, int threadIndex, List<KeyValuePair<int, string>> old, List<KeyValuePair<int, string>> now)
        {
            List<KeyValuePair<int, string>> working = new List<KeyValuePair<int, string>>(old);
            for (int r = working.Count - 1; r >= 0; r--)
            {
                if (!now.Any(n => n.Key == working[r].Key))
                {
                    working.RemoveAt(r);
                    listener.OnReplyRemoved(threadIndex, r);
                }
            }
            for (int r = 0; r < now.Count; r++)
            {
                int k = working.FindIndex(w => w.Key == now[r].Key);
                if (k < 0)
                {
                    working.Insert(r, now[r]);
                    listener.OnReplyAdded(threadIndex, r, now[r].Key);
                }
                else if (working[k].Value != now[r].Value)
                {
                    working[k] = now[r];
                    listener.OnReplyContentChanged(threadIndex, k);
                }
            }
        }
    }
}
