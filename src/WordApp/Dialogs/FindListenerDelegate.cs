/*
 * Receives callbacks from the find-and-replace engine and forwards each one to a dialog adapter.
 * Text ranges are flattened into a start position and a length before being passed on, so the
 * adapter deals in plain numbers rather than engine range objects. Requests to run work on the UI
 * thread are also forwarded, leaving thread handling to the adapter. When no adapter was supplied,
 * every callback returns without doing anything.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs
{
    public class FindListenerDelegate : WBEWordDocFindListener
    {
        /// <summary>
        /// May be null; each override checks it, so a null adapter silently swallows all
        /// notifications.
        /// </summary>
        private IWordDocFindReplaceDialogAdapter _wordDocFindReplace;
        public FindListenerDelegate(IWordDocFindReplaceDialogAdapter wordDocFindReplace)
        {
            _wordDocFindReplace = wordDocFindReplace;
        }
        #region WBEWordDocFindListener members
        public override void found(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, TDTextRange foundRange)
        {
            // Passes the document id and sub-document info through unchanged, plus the range as
            // start and length.
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.found(findResDocId, subDocInfo,
                    foundRange.getStartPosition(), foundRange.getLength());
        }

        public override void foundContainsHiddenText()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.foundContainsHiddenText();
        }

        /// <summary>
        /// Raised before a replacement; fromReplaceAll is forwarded so the adapter can tell a
        /// single replace from replace-all.
        /// </summary>
        public override void willReplace(FinderResultDocumentId findResDocId,
            SubDocumentInfo subDocInfo, TDTextRange replaceRange, string replaceText, bool fromReplaceAll)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.willReplace(findResDocId, subDocInfo,
                    replaceRange.getStartPosition(), replaceRange.getLength(), replaceText, fromReplaceAll);
        }

        /// <summary>
        /// Raised after the replacement, with the same arguments as willReplace.
        /// </summary>
        public override void didReplace(FinderResultDocumentId findResDocId,
            SubDocumentInfo subDocInfo, TDTextRange replaceRange, string replaceText, bool fromReplaceAll)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.didReplace(findResDocId, subDocInfo,
                    replaceRange.getStartPosition(), replaceRange.getLength(), replaceText, fromReplaceAll);
        }

        public override void notFound(FinderResultDocumentId findResDocId)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.notFound(findResDocId);
        }

        /// <summary>
        /// Carries the last range that was found, as start and length, since no new match exists.
        /// </summary>
        public override void notFoundForReplace(FinderResultDocumentId findResDocId,
            SubDocumentInfo subDocInfo, TDTextRange lastFoundRange)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.notFoundForReplace(findResDocId, subDocInfo,
                    lastFoundRange.getStartPosition(), lastFoundRange.getLength());
        }

        public override void endOfDocumentReached()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.endOfDocumentReached();
        }

        public override void startPosReached(FinderResultDocumentId findResDocId)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.startPosReached(findResDocId);
        }

        public override void cancelled()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.cancelled();
        }

        public override void notFoundInSelection()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.notFoundInSelection();
        }

        /// <summary>
        /// This selection variant carries only the last found range, with no document id or
        /// sub-document info.
        /// </summary>
        public override void notFoundForReplaceInSelection(TDTextRange lastFoundRange)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.notFoundForReplaceInSelection(lastFoundRange.getStartPosition(), lastFoundRange.getLength());
        }

        public override void endOfSelectionReached()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.endOfSelectionReached();
        }

        public override void startedSearchingInWholeDocument()
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.startedSearchingInWholeDocument();
        }

        /// <summary>
        /// With a null adapter the runnable is never posted and so never runs.
        /// </summary>
        public override void postOnUIThread(WBERunnable runnable)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.postOnUiThread(runnable);
        }

        /// <summary>
        /// Whether the caller blocks depends on the adapter; with a null adapter this returns at
        /// once without running the runnable.
        /// </summary>
        public override void invokeOnUIThreadAndWaitToComplete(WBERunnable runnable)
        {
            if (_wordDocFindReplace != null)
                _wordDocFindReplace.invokeOnUIThreadAndWaitToComplete(runnable);
        }
        #endregion
    }
}
