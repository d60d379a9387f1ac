// Stands in for the native document engine: a drawn tile of a rectangle of the text-in-rects view.
using System.Windows;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A tile of a page or rectangle: its place in pixels and its picture (an empty bitmap: the
    /// stand-in does not render text).
    /// </summary>
    public partial class WBETileInfo
    {
        private readonly Rect _rect;

        internal WBETileInfo(Rect rect)
        {
            _rect = rect;
        }

        public Rect getRect()
        {
            return _rect;
        }

        public BitmapSource getBitmap()
        {
            return EmptyBitmap.Create((int)_rect.Width, (int)_rect.Height);
        }
    }
}
