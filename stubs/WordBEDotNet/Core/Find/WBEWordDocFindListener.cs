// Stands in for the native document engine: the callbacks of find and replace.
namespace quarefen.wordbe
{
    public partial class WBEWordDocFindListener : EngineObject
    {
        public virtual void cancelled()
        {
        }

        public virtual void didReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, TDTextRange replaceRange, string replaceText, bool fromReplaceAll)
        {
        }

        public virtual void endOfDocumentReached()
        {
        }

        public virtual void endOfSelectionReached()
        {
        }

        public virtual void found(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, TDTextRange foundRange)
        {
        }

        public virtual void foundContainsHiddenText()
        {
        }

        public virtual void invokeOnUIThreadAndWaitToComplete(WBERunnable runnable)
        {
        }

        public virtual void notFound(FinderResultDocumentId findResDocId)
        {
        }

        public virtual void notFoundForReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, TDTextRange lastFoundRange)
        {
        }

        public virtual void notFoundForReplaceInSelection(TDTextRange lastFoundRange)
        {
        }

        public virtual void notFoundInSelection()
        {
        }

        public virtual void postOnUIThread(WBERunnable runnable)
        {
        }

        public virtual void startPosReached(FinderResultDocumentId findResDocId)
        {
        }

        public virtual void startedSearchingInWholeDocument()
        {
        }

        public virtual void willReplace(FinderResultDocumentId findResDocId, SubDocumentInfo subDocInfo, TDTextRange replaceRange, string replaceText, bool fromReplaceAll)
        {
        }
    }
}
