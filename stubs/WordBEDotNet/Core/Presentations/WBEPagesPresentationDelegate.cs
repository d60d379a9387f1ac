// Stands in for the native document engine: the page view presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBEPagesPresentationDelegate : EngineObject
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

        public virtual void redrawPages(uint fromRect, uint toRect, bool isThumb)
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

        public virtual void updateTrackingVisualMode(TrackingVisualMode mode, bool simpleMarkup)
        {
        }
    }
}
