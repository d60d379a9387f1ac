// Stands in for the native document engine: the collection of a document's counts.
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Counts the words, characters, paragraphs, lines and pages of the selection (or of the
    /// whole document when nothing is selected) each time it is asked.
    /// </summary>
    public partial class DocumentStatisticCollector : EngineObject
    {
        private readonly TextDocument _document;
        private readonly int _start;
        private readonly int _end;
        private bool _stopped;

        internal DocumentStatisticCollector(TextDocument document, int start, int end)
        {
            _document = document;
            _start = start;
            _end = end;
        }

        public DocumentStatistic getStatistic()
        {
            return _stopped ? null : new DocumentStatistic(_document.Statistics(_start, _end));
        }

        public void stopCollector()
        {
            _stopped = true;
        }
    }
}
