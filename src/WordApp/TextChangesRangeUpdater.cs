/*
 * Keeps live text ranges aligned with document edits. It subscribes to the view model's insert and
 * delete notifications and shifts the start and end of every registered range. Ranges are held
 * through weak references, so registering does not keep a range alive, and dead entries are pruned
 * on the next edit. Dispose detaches the handlers from the view model and forgets all ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WordApp
{
    public class TextChangesRangeUpdater : IDisposable
    {
        private WordBasePresenterViewModel textVM;
        private List<WeakReference<TextRangeProvider>> ranges = new List<WeakReference<TextRangeProvider>>();

        public TextChangesRangeUpdater(WordBasePresenterViewModel textVM)
        {
            this.textVM = textVM;
            this.textVM.TextDocumentChangeEvents.TextInserted += TextDocumentChangeEvents_TextInserted;
            this.textVM.TextDocumentChangeEvents.TextDeleted += TextDocumentChangeEvents_TextDeleted;
        }

        public void RegisterRange(TextRangeProvider r)
        {
            ranges.Add(new WeakReference<TextRangeProvider>(r));
        }

        private void TextDocumentChangeEvents_TextDeleted(int atPosition, int deletedLength)
        {
            UpdateRangesWithLambda(rr =>
            {
                DeleteUpdate(rr, atPosition, deletedLength);
            });
        }

        private void TextDocumentChangeEvents_TextInserted(int atPosition, int insertedLength)
        {
            UpdateRangesWithLambda(rr =>
            {
                InsertUpdate(rr, atPosition, insertedLength);
            });
        }

        /// <summary>
        /// Runs the update on each range still alive and drops entries whose target has been
        /// collected, in one pass; pruning happens only when an edit arrives.
        /// </summary>
        private void UpdateRangesWithLambda(Action<TextRangeProvider> action)
        {
            // if the weak ref target is null then the range was released, so remove
            // it from the list
            ranges.RemoveAll(wr =>
            {
                TextRangeProvider r;
                if (wr.TryGetTarget(out r))
                {
                    action(r);
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// Endpoints at or after the deletion point move back by the deleted length but never
        /// before the deletion point, e.g. range [10,20] with 10 characters deleted at 12 becomes
        /// [10,12].
        /// </summary>
        private void DeleteUpdate(TextRangeProvider r, int pos, int delLen)
        {
            var s = r.Start;
            var e = r.End;
            if (pos <= s)
            {
                s = Math.Max(pos, s - delLen);
            }
            if (pos <= e)
            {
                e = Math.Max(pos, e - delLen);
            }

            r.SetPositions(s, e);
        }

        /// <summary>
        /// Only endpoints strictly after the insertion point move, so text inserted at a range's
        /// start lands inside it and text inserted at its end lands outside: [10,20] with 5
        /// inserted at 10 becomes [10,25], while an insert at 20 leaves [10,20].
        /// </summary>
        private void InsertUpdate(TextRangeProvider r, int pos, int insLen)
        {
            var s = r.Start;
            var e = r.End;
            if (pos < s)
            {
                s = s + insLen;
            }
            if (pos < e)
            {
                e = e + insLen;
            }

            r.SetPositions(s, e);
        }

        public void Dispose()
        {
            ranges.Clear();

            this.textVM.TextDocumentChangeEvents.TextInserted -= TextDocumentChangeEvents_TextInserted;
            this.textVM.TextDocumentChangeEvents.TextDeleted -= TextDocumentChangeEvents_TextDeleted;

            GC.SuppressFinalize(this);
        }
    }
}
