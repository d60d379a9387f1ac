// Stands in for the native document engine: a tile of the web view.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A tile of the web view: its id, its rectangle in pixels of the whole view, its sub-tiles
    /// and its picture (the story's text in it).
    /// </summary>
    public partial class WBEWebTileInfo
    {
        private readonly int _id;
        private readonly Rect _rect;
        private readonly int _parentId;
        private readonly WBEDocPresentation _presentation;
        internal readonly WebTilesVector SubTiles = new WebTilesVector();

        internal WBEWebTileInfo(int id, Rect rect, WBEDocPresentation presentation, int parentId = -1)
        {
            _id = id;
            _rect = rect;
            _presentation = presentation;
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
            return SubTiles;
        }

        public BitmapSource getBitmap()
        {
            return _presentation.TileBitmapOf(0, _rect);
        }
    }
}
