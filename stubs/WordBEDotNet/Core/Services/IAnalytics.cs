// Stands in for the native document engine: the engine's analytics service.
namespace quarefen.wordbe
{
    public partial class IAnalytics : EngineObject
    {
        public virtual void TrackDocumentOpenedWithMissingFonts(string fileExtension)
        {
        }

        public virtual void TrackMissingFont(string fileExtension, string fontName)
        {
        }

        public virtual void TrackUnknownXmlTag(string tagName, int occurrence)
        {
        }
    }
}
