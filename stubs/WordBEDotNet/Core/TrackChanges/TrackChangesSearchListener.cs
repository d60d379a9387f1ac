// Stands in for the native document engine: the callbacks of moving between tracked changes.
namespace quarefen.wordbe
{
    public partial class TrackChangesSearchListener : EngineObject
    {
        public virtual void beginOfDocumentReached()
        {
        }

        public virtual void changeFound(int position, int length)
        {
        }

        public virtual void endOfDocumentReached()
        {
        }

        public virtual void noChangesInDocument()
        {
        }
    }
}
