// Stands in for the native document engine: how the style editor's preview is laid out.
namespace quarefen.wordbe
{
    public class StylePreviewDrawerParameters
    {
        public enum PreviewDisplayType
        {
            /// <summary>
            /// The previous paragraph, the styled one and the next one.
            /// </summary>
            PrevCurrentAndNextParagraphs,

            /// <summary>
            /// Only the styled paragraph, on one line.
            /// </summary>
            SingleLine,

            /// <summary>
            /// The styled paragraph showing the style's name, with no paragraph around it.
            /// </summary>
            PrevEmpty,
        }
    }
}
