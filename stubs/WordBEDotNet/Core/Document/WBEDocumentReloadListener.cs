// Stands in for the native document engine: the callbacks of a reload.
namespace quarefen.wordbe
{
    /// <summary>
    /// A reload's callbacks: those of any document operation, and the moment the document's
    /// content is about to be replaced.
    /// </summary>
    public partial class WBEDocumentReloadListener : WBEDocumentOperationListener
    {
        public virtual void willChangeDocument()
        {
        }
    }
}
