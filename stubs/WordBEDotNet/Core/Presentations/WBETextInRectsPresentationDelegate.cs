// Stands in for the native document engine: the text-in-rectangles presentation's callbacks.
namespace quarefen.wordbe
{
    public partial class WBETextInRectsPresentationDelegate : EngineObject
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

        public virtual void redrawRects(uint fromRect, uint toRect, bool isThumb)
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
