// Stands in for the native document engine: the web view presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBEWebPresentationDelegate : EngineObject
    {
        public virtual void didApplyAutocorrect()
        {
        }

        public virtual void formattingSymbolsVisibilityChanged()
        {
        }

        public virtual void postOnUiThread(WBERunnable runnable)
        {
        }

        public virtual void refreshSelection()
        {
        }

        public virtual void removeTileFromView(int tileId)
        {
        }

        public virtual void selectionChanged()
        {
        }

        public virtual void showUntrackedOperationMessage()
        {
        }

        public virtual void subDocumentHeightChanged()
        {
        }

        public virtual void updateAppliedCorrections()
        {
        }

        public virtual void updateScroll(uint flags)
        {
        }

        public virtual void updateTile(WBEWebTileInfo tileInfo)
        {
        }

        public virtual void updateTrackingVisualMode(TrackingVisualMode mode, bool simpleMarkup)
        {
        }
    }
}
