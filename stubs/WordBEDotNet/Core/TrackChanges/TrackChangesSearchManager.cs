// Stands in for the native document engine: moving between tracked changes, accepting and rejecting them.
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Goes to the next or previous tracked change of the main text (telling its listener where,
    /// or that the end or start was reached, or that there are none) and accepts or rejects the
    /// changes at the selection or all of them, each as one undo step.
    /// </summary>
    public partial class TrackChangesSearchManager : EngineObject
    {
        private readonly TrackChangesSearchListener _listener;
        private readonly EditorView _editor;
        private bool _stopped;

        public TrackChangesSearchManager(TrackChangesSearchListener listener, EditorView editor)
        {
            _listener = listener;
            _editor = editor;
        }

        private TextDocument Document => _editor.Document;

        private List<RevisionRecord> Ordered => Document.Revisions.OrderBy(r => r.Start).ThenBy(r => r.End).ThenBy(r => r.Id).ToList();

        /// <summary>
        /// Where the change selected (as Next and Previous select it) stands in the order, or -1.
        /// </summary>
        private int SelectedIndex(List<RevisionRecord> revisions)
        {
            return revisions.FindIndex(r => r.Start == _editor.SelectionStart && r.End == _editor.SelectionEnd);
        }

        private void Found(RevisionRecord revision)
        {
            _listener?.changeFound(revision.Start, revision.End - revision.Start);
        }

        public void nextChange()
        {
            if (_stopped)
            {
                return;
            }
            List<RevisionRecord> revisions = Ordered;
            if (revisions.Count == 0)
            {
                _listener?.noChangesInDocument();
                return;
            }
            int from = _editor.SelectionEnd;
            int selected = SelectedIndex(revisions);
            RevisionRecord next = selected >= 0 ? revisions.ElementAtOrDefault(selected + 1)
                : revisions.FirstOrDefault(r => r.Start > from || (r.Start == from && _editor.SelectionStart != r.Start));
            if (next == null)
            {
                _listener?.endOfDocumentReached();
                return;
            }
            Found(next);
        }

        /// <summary>
        /// Goes on from the start after the end was reached.
        /// </summary>
        public void nextChangeFromEnd()
        {
            RevisionRecord first = Ordered.FirstOrDefault();
            if (first == null)
            {
                _listener?.noChangesInDocument();
                return;
            }
            Found(first);
        }

        public void prevChange()
        {
            if (_stopped)
            {
                return;
            }
            List<RevisionRecord> revisions = Ordered;
            if (revisions.Count == 0)
            {
                _listener?.noChangesInDocument();
                return;
            }
            int selected = SelectedIndex(revisions);
            RevisionRecord previous = selected >= 0 ? revisions.ElementAtOrDefault(selected - 1)
                : revisions.LastOrDefault(r => r.Start < _editor.SelectionStart);
            if (previous == null)
            {
                _listener?.beginOfDocumentReached();
                return;
            }
            Found(previous);
        }

        /// <summary>
        /// Goes on from the end after the start was reached.
        /// </summary>
        public void prevChangeFromBegin()
        {
            RevisionRecord last = Ordered.LastOrDefault();
            if (last == null)
            {
                _listener?.noChangesInDocument();
                return;
            }
            Found(last);
        }

        /// <summary>
        /// Selects a change that was found.
        /// </summary>
        public void handleChangeFoundAt(int position, int length)
        {
            _editor.goTo(position, position + length);
        }

        /// <summary>
        /// The changes at the selection: the one selected (as Next and Previous select it), else
        /// those it touches, or the one at the cursor.
        /// </summary>
        private List<RevisionRecord> AtSelection()
        {
            int start = _editor.SelectionStart;
            int end = _editor.SelectionEnd;
            List<RevisionRecord> selected = Document.Revisions.Where(r => r.Start == start && r.End == end).ToList();
            return selected.Count > 0 ? selected : Document.Revisions.Where(r => r.Start <= end && r.End >= start).ToList();
        }

        private void Resolve(IEnumerable<RevisionRecord> revisions, bool accept, string name)
        {
            List<RevisionRecord> list = revisions.ToList();
            if (list.Count == 0)
            {
                return;
            }
            _editor.Change(name, () =>
            {
                foreach (RevisionRecord revision in list.OrderBy(r => r.Kind != RevisionKind.Deletion).ThenByDescending(r => r.Start))
                {
                    RevisionRecord live = Document.Revisions.FirstOrDefault(r => r.Id == revision.Id);
                    if (live != null)
                    {
                        Document.Resolve(live, accept);
                        if (!accept && live.Kind == RevisionKind.Insertion)
                        {
                            _editor.Presentation?.NotifyTextDeleted(live.Start, live.End - live.Start);
                        }
                        else if (!accept && live.Kind == RevisionKind.Deletion)
                        {
                            _editor.Presentation?.NotifyTextInserted(live.Start, live.Text.Length);
                        }
                        else
                        {
                            _editor.Presentation?.NotifyTextStyleChanged(live.Start, live.End - live.Start, TextChangesFlags.TEXT_CHANGED);
                        }
                    }
                }
            });
        }

        public void acceptChange()
        {
            Resolve(AtSelection(), true, "AcceptChange");
            nextChange();
        }

        public void rejectChange()
        {
            Resolve(AtSelection(), false, "RejectChange");
            nextChange();
        }

        public void acceptAllChanges()
        {
            Resolve(Document.Revisions, true, "AcceptAll");
        }

        public void rejectAllChanges()
        {
            Resolve(Document.Revisions, false, "RejectAll");
        }

        /// <summary>
        /// Accepts or rejects the change of a balloon.
        /// </summary>
        public void acceptRejectChange(CommentInfo change, bool accept)
        {
            if (change != null)
            {
                Resolve(Document.Revisions.Where(r => r.Id == change.getCommentId()), accept, accept ? "AcceptChange" : "RejectChange");
            }
        }

        /// <summary>
        /// The next search starts from the new selection (nothing to keep here).
        /// </summary>
        public void onCursorOrSelectionChanged()
        {
        }

        public void stop()
        {
            _stopped = true;
        }
    }
}
