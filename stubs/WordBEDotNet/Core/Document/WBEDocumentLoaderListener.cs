// Stands in for the native document engine: the callbacks of a document load.
namespace quarefen.wordbe
{
    public partial class WBEDocumentLoaderListener : EngineObject
    {
        public virtual string onProvidePassword()
        {
            return null;
        }

        public virtual void onCanceled()
        {
        }

        public virtual void onError(WBEDocumentError error)
        {
        }

        public virtual void onPasswordInvalid()
        {
        }

        public virtual void onProgress(int promils)
        {
        }

        public virtual void onSuccess()
        {
        }
    }
}
