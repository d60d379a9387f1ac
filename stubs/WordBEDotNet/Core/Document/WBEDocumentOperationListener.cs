// Stands in for the native document engine: the callbacks of a load or save.
namespace quarefen.wordbe
{
    public partial class WBEDocumentOperationListener : EngineObject
    {
        public virtual void onCanceled()
        {
        }

        public virtual void onError(WBEDocumentError err)
        {
        }

        public virtual void onProgress(int promiles)
        {
        }

        public virtual void onSuccess()
        {
        }
    }
}
