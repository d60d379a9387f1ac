// Stands in for the native document engine: what the style lists show of one document style.
namespace quarefen.wordbe
{
    public class DocumentStyleInfo
    {
        /// <param name="styleId">The style's id in the document's style list; -1 for a style that is not there yet.</param>
        public DocumentStyleInfo(int styleId)
        {
            _styleId = styleId;
        }

        public int _styleId { get; set; }

        public string name { get; set; } = string.Empty;

        /// <summary>
        /// The style's font, or empty when it names none.
        /// </summary>
        public string fontName { get; set; } = string.Empty;

        /// <summary>
        /// The font size in half points.
        /// </summary>
        public int fontSize { get; set; } = 22;

        public bool bold { get; set; }

        public bool italic { get; set; }

        /// <summary>
        /// The text colour as ARGB; 0 or -1 for automatic.
        /// </summary>
        public int color { get; set; } = -1;

        public bool paragraphStyle { get; set; }

        public bool spanStyle { get; set; }

        /// <summary>
        /// A paragraph style that also works as a span style.
        /// </summary>
        public bool linkedStyle { get; set; }

        public bool isHidden { get; set; }

        /// <summary>
        /// Shown in the quick styles gallery.
        /// </summary>
        public bool isQFormat { get; set; }
    }
}
