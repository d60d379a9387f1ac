// Stands in for the native document engine: the counts of a document.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// The counts of a document or of the selection; the stand-in counts at once, so the parse
    /// is always complete (1000 per mille).
    /// </summary>
    public partial class DocumentStatistic
    {
        internal DocumentStatistic(DocumentCounts counts)
        {
            Pages = counts.Pages;
            Words = counts.Words;
            Characters = counts.CharactersNoSpaces;
            CharactersWithSpaces = counts.Characters;
            Paragraphs = counts.Paragraphs;
            Lines = counts.Lines;
        }

        public int Pages { get; }

        public int Words { get; }

        /// <summary>
        /// Characters without spaces.
        /// </summary>
        public int Characters { get; }

        public int CharactersWithSpaces { get; }

        public int Paragraphs { get; }

        public int Lines { get; }

        public int ParsedProgressInPromills => 1000;
    }
}
