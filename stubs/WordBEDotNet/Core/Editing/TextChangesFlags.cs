// Stands in for the native document engine: what a text style change notification says changed.
namespace quarefen.wordbe
{
    /// <summary>
    /// Bits of the change flag of ITextDocumentListener.notifyTextStyleChanged.
    /// </summary>
    public static class TextChangesFlags
    {
        /// <summary>The text's formatting changed.</summary>
        public const int TEXT_CHANGED = 1;

        /// <summary>The text was marked as deleted (track changes).</summary>
        public const int TRACK_DELETE = 2;
    }
}
