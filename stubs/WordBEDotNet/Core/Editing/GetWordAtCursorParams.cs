// Stands in for the native document engine: how the word at a cursor is found.
namespace quarefen.wordbe
{
    public class GetWordAtCursorParams
    {
        public GetWordAtCursorParams()
        {
        }

        /// <summary>
        /// At the end of a word, answer that word (else the empty range after it).
        /// </summary>
        public bool getPreviousWordAtWordEnd { get; set; } = true;

        /// <summary>
        /// At a paragraph mark, answer an empty range.
        /// </summary>
        public bool returnEmptyRangeForParagraphBreak { get; set; }
    }
}
