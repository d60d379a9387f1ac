// Stands in for the native document engine: the export of pages (PDF, XPS, printing).
using System.Threading.Tasks;

namespace quarefen.wordbe
{
    /// <summary>
    /// Writes pages of a document to a file. The stand-in lays nothing out: a PDF or XPS file holds
    /// the text of the pages asked for and the watermark, another file the text of the document.
    /// </summary>
    public partial class WBEPageExporter : EngineObject
    {
        private readonly WBEWordDocument _document;
        private readonly WBEFileType _type;
        private volatile bool _cancel;
        internal bool CommentsVisible;
        internal bool DrawBackground;
        internal bool ForPrinting;
        internal string WatermarkText;

        internal WBEPageExporter(WBEWordDocument document, WBEFileType type)
        {
            _document = document;
            _type = type;
        }

        public void setCommentsVisible(bool visible)
        {
            CommentsVisible = visible;
        }

        public void setDrawBackground(bool draw)
        {
            DrawBackground = draw;
        }

        public void setExportForPrinting(bool forPrinting)
        {
            ForPrinting = forPrinting;
        }

        public void setNonPrintableArea(int x, int y, int width, int height)
        {
        }

        public void setWatermarkText(string text)
        {
            WatermarkText = text;
        }

        public void cancelExport()
        {
            _cancel = true;
        }

        public void doExport(string path, WBEDocumentOperationListener listener, RangesVector ranges = null)
        {
            _cancel = false;
            ExportPages(path, listener, ranges);
        }
    }
}
