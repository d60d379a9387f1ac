// Stands in for the native document engine: a tile of the web view.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A tile of the web view: its id, its rectangle in pixels and its picture (an empty bitmap:
    /// the stand-in does not render text).
    /// </summary>
    public partial class WBEWebTileInfo
    {
        private readonly int _id;
        private readonly Rect _rect;
        private readonly int _parentId;

        internal WBEWebTileInfo(int id, Rect rect, int parentId = -1)
        {
            _id = id;
            _rect = rect;
            _parentId = parentId;
        }

        public int getTileId()
        {
            return _id;
        }

        public bool isSubTile()
        {
            return _parentId >= 0;
        }

        public int getParentId()
        {
            return _parentId;
        }

        public Rect getRect()
        {
            return _rect;
        }

        public WebTilesVector getSubTiles()
        {
            return new WebTilesVector();
        }

        public BitmapSource getBitmap()
        {
            return EmptyBitmap.Create((int)_rect.Width, (int)_rect.Height);
        }
    }
}
