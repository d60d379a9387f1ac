// Stands in for the native document engine: the callbacks of the bookmark manager.
namespace quarefen.wordbe
{
    public partial class IWBEBookmarkManagerListener : EngineObject
    {
        public virtual void onBookmarksChanged()
        {
        }
    }
}
