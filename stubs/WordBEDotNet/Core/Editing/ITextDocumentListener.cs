// Stands in for the native document engine: the callbacks of a text document's changes.
namespace quarefen.wordbe
{
    public partial class ITextDocumentListener : EngineObject
    {
        public virtual void endGroupNotify()
        {
        }

        public virtual void notifyTableResized(int pos, int length)
        {
        }

        public virtual void notifyTextAppended()
        {
        }

        public virtual void notifyTextDeleted(int position, int length)
        {
        }

        public virtual void notifyTextDocumentCleared(TextDocumentID textDocId, int textDocIdx)
        {
        }

        public virtual void notifyTextInserted(int position, int length)
        {
        }

        public virtual void notifyTextStyleChanged(int position, int length, int changeFlag, InvalidateInfo invalidateInfo)
        {
        }

        public virtual void startGroupNotify()
        {
        }

        public virtual void startGroupNotify(bool calledFromImporter)
        {
        }
    }
}
