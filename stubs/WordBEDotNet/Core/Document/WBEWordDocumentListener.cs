// Stands in for the native document engine: the callbacks of an open document.
namespace quarefen.wordbe
{
    public partial class WBEWordDocumentListener : EngineObject
    {
        public virtual WBEMultiRectSubDocPresentationDelegate createViewDelegateForMultiRectSubView(DocumentEditorTextId textId, int subTextId, int refStart, int refEnd)
        {
            return null;
        }

        public virtual WBEWebPresentationDelegate createViewDelegateForSingleRectSubView(DocumentEditorTextId textId, int subTextId, int refStart, int refEnd)
        {
            return null;
        }

        public virtual void activeViewChangedToMainDocument()
        {
        }

        public virtual void activeViewChangedToSubdocument(WBESubDocPresentation newView)
        {
        }
    }
}
