// Stands in for the native document engine: the callbacks of a document's changes.
namespace quarefen.wordbe
{
    public partial class IWordDocumentChangeListener : EngineObject
    {
        public virtual void onChange(ChangeType e)
        {
        }
    }
}
