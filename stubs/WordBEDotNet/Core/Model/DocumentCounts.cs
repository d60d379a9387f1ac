// Stands in for the native document engine: word statistics of a document.
namespace quarefen.wordbe.Model
{
    internal sealed class DocumentCounts
    {
        public int Words;
        public int Characters;
        public int CharactersNoSpaces;
        public int Paragraphs;
        public int Lines;
        public int Pages;
    }
}
