// Stands in for the native document engine: draws the previews of lists (drawing answers empty bitmaps).
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Draws a list of a document or of the list library, or a definition being edited. The
    /// stand-in does not lay text out, so a preview is a blank bitmap of the preview's size.
    /// </summary>
    public class WBEListPreviewDrawer : IDisposable
    {
        /// <summary>
        /// The preview's size in points (a gallery tile).
        /// </summary>
        private const double PreviewSize = 72;

        private readonly Func<int, NumberDefinitionRecord> _lists;
        private NumberDefinitionRecord _list;

        internal WBEListPreviewDrawer(Func<int, NumberDefinitionRecord> lists)
        {
            _lists = lists;
        }

        public void setDrawerListID(int listId)
        {
            _list = _lists(listId);
        }

        public void setEditor(NumberDefinitionEditor editor)
        {
            _list = editor.Commit();
        }

        /// <param name="ppi">The pixels per inch of the bitmap.</param>
        public BitmapSource getPreview(ListPreviewType type, double ppi, int level)
        {
            return BlankBitmap.Create(PreviewSize, PreviewSize, ppi);
        }

        public void Dispose()
        {
        }
    }
}
