// Stands in for the native document engine: a drawn tile of a rectangle of the text-in-rects view.
using System.Windows;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A tile of a page or rectangle: its place in pixels of the page and its picture (the
    /// page's text in it).
    /// </summary>
    public partial class WBETileInfo
    {
        private readonly Rect _rect;
        private readonly WBEDocPresentation _presentation;
        private readonly int _page;

        internal WBETileInfo(Rect rect, WBEDocPresentation presentation, int page)
        {
            _rect = rect;
            _presentation = presentation;
            _page = page;
        }

        public Rect getRect()
        {
            return _rect;
        }

        public BitmapSource getBitmap()
        {
            Rect page = _presentation.ToPixels(_presentation.PageRectTw(_page));
            return _presentation.TileBitmapOf(_page, new Rect(page.X + _rect.X, page.Y + _rect.Y, _rect.Width, _rect.Height));
        }
    }
}
