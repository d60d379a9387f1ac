// Stands in for the native document engine: the callbacks of a reload.
namespace quarefen.wordbe
{
    public partial class WBEDocumentReloadListener : EngineObject
    {
        public virtual void onCanceled()
        {
        }

        public virtual void onError(WBEDocumentError error)
        {
        }

        public virtual void onProgress(int promils)
        {
        }

        public virtual void onSuccess()
        {
        }

        public virtual void willChangeDocument()
        {
        }
    }
}
