/*
 * Callbacks that a word-document find and replace raises, with each hit tagged by its subdocument
 * kind and info; willReplace and didReplace bracket each replacement, and selection-only searches
 * have their own miss and end callbacks.
 */
using quarefen.wordbe;

namespace WordApp.Dialogs;

public interface IWordDocFindReplaceDialogAdapter
{
    void found(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int pos, int length);
    void foundContainsHiddenText();
    void willReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int pos, int length, string replaceText, bool fromReplaceAll);
    void didReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int pos, int length, string replaceText, bool fromReplaceAll);
    void notFound(FinderResultDocumentId findResDocId);
    void notFoundForReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, int lastFoundPos, int length);
    void endOfDocumentReached();
    void startPosReached(FinderResultDocumentId findResDocId);
    void cancelled();
    void notFoundInSelection();
    void notFoundForReplaceInSelection(int lastFoundPos, int length);
    void endOfSelectionReached();
    void startedSearchingInWholeDocument();
    /// <summary>
    /// Contract: queue the runnable on the UI thread without waiting for it.
    /// </summary>
    void postOnUiThread(WBERunnable runnable);
    /// <summary>
    /// Contract: run the runnable on the UI thread and block until it has finished.
    /// </summary>
    void invokeOnUIThreadAndWaitToComplete(WBERunnable runnable);
}
