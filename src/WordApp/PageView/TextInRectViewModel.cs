using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MiraLor;
using quarefen.wordbe;
using WordApp.WebView;

namespace WordApp.PageView
{
    /// <summary>
    /// One rectangle of a text-in-rects presentation (a page, or a box of linked text boxes): its
    /// place in the whole view, the image tiles and thumbnails drawn for it, the selection drawn
    /// over it and the underline of the text being composed. Tiles, overlays and composition lines
    /// are relative to the rectangle's top-left corner, in device-independent units.
    /// </summary>
    public class TextInRectViewModel : ViewModelBase
    {
        private readonly WordTextInRectsViewModel _parent;
        private readonly int _index;

        private Rect _rect = Rect.Empty;
        private Rect _previousRect = Rect.Empty;
        private List<WebTileViewModel> _tiles = new List<WebTileViewModel>();
        private List<WebTileViewModel> _thumbs = new List<WebTileViewModel>();
        private List<SelectionOverlayViewModel> _selectionOverlay = new List<SelectionOverlayViewModel>();
        private bool _hideSelectionOverlay;
        private TextPositionsInfos _compositionTextPositions;
        private IList<Rect> _compositionLines;

        public TextInRectViewModel(WordTextInRectsViewModel parent, int index)
        {
            _parent = parent;
            _index = index;
        }

        /// <summary>The index of this rectangle in the presentation.</summary>
        public int Index => _index;

        /// <summary>The presenter that owns this rectangle.</summary>
        public WordTextInRectsViewModel Parent => _parent;

        public double Top => _rect.IsEmpty ? 0 : _rect.Top;
        public double Left => _rect.IsEmpty ? 0 : _rect.Left;
        public double Width => _rect.IsEmpty ? 0 : _rect.Width;
        public double Height => _rect.IsEmpty ? 0 : _rect.Height;

        /// <summary>
        /// The rectangle in the whole view. A change of size rescales what was drawn for the old
        /// size (see scaleRect) until the new tiles arrive.
        /// </summary>
        public Rect rect
        {
            get { return _rect; }
            set
            {
                if (_rect != value)
                {
                    _previousRect = _rect;
                    _rect = value;
                    NotifyPropertyChanged("rect");
                    NotifyPropertyChanged("Top");
                    NotifyPropertyChanged("Left");
                    NotifyPropertyChanged("Width");
                    NotifyPropertyChanged("Height");
                    scaleRect();
                }
            }
        }

        /// <summary>
        /// Converts twips of this rectangle into device-independent units; set by the presenter
        /// when the view model is created.
        /// </summary>
        internal ConvertRectDelegate TwipsToIPScaler { get; set; }

        /// <summary>The image tiles of the rectangle.</summary>
        public IEnumerable Tiles => _tiles;

        /// <summary>The low-resolution images shown until the tiles are drawn.</summary>
        public IEnumerable Thumbs => _thumbs;

        public bool HideSelectionOverlay
        {
            get { return _hideSelectionOverlay; }
            set
            {
                // The notification names SelectionOverlay, whose content this flag filters.
                SetProperty(ref _hideSelectionOverlay, value, "SelectionOverlay");
            }
        }

        /// <summary>
        /// The selection rectangles over this rectangle; an empty list while hidden, the stored
        /// overlay staying for when it is shown again.
        /// </summary>
        public IEnumerable SelectionOverlay
        {
            get
            {
                if (HideSelectionOverlay)
                {
                    return new List<SelectionOverlayViewModel>();
                }
                return _selectionOverlay;
            }
        }

        /// <summary>
        /// The positions of the text being composed by an input method on this rectangle (in
        /// twips of the rectangle), or null when nothing is composed here.
        /// </summary>
        public TextPositionsInfos CompositionTextPositions
        {
            get { return _compositionTextPositions; }
            set
            {
                _compositionTextPositions = value;
                _compositionLines = value == null || TwipsToIPScaler == null ? null : value.Select(info => TwipsToIPScaler(info.getRect())).ToList();
                NotifyPropertyChanged("CompositionTextPositions");
                NotifyPropertyChanged("CompositionLines");
            }
        }

        /// <summary>
        /// The rectangles under which the composition underline is drawn, or null.
        /// </summary>
        public IList<Rect> CompositionLines => _compositionLines;

        internal void UpdateTiles(TilesVector tiles, ConvertRectDelegate rcConverter)
        {
            _tiles = BuildTiles(tiles, rcConverter);
            _previousRect = _rect;
            NotifyPropertyChanged("Tiles");
        }

        internal void UpdateThumbs(TilesVector thumbs, ConvertRectDelegate rcConverter)
        {
            _thumbs = BuildTiles(thumbs, rcConverter);
            NotifyPropertyChanged("Thumbs");
        }

        internal void UpdateSelectionOverlay(RectFVector selectionTiles, ConvertRectDelegate rcConverter)
        {
            var overlay = new List<SelectionOverlayViewModel>(selectionTiles.Count);
            foreach (RectF tile in selectionTiles)
            {
                var viewModel = new SelectionOverlayViewModel();
                viewModel.rect = rcConverter(new Rect(tile.left, tile.top, tile.width(), tile.height()));
                overlay.Add(viewModel);
            }
            _selectionOverlay = overlay;
            NotifyPropertyChanged("SelectionOverlay");
        }

        private static List<WebTileViewModel> BuildTiles(TilesVector tiles, ConvertRectDelegate rcConverter)
        {
            var result = new List<WebTileViewModel>(tiles.Count);
            int tileId = 0;
            foreach (WBETileInfo tile in tiles)
            {
                var viewModel = new WebTileViewModel();
                viewModel.TileId = tileId++;
                viewModel.rect = rcConverter(tile.getRect());
                viewModel.Bitmap = tile.getBitmap();
                result.Add(viewModel);
            }
            return result;
        }

        /// <summary>
        /// Stretches the tiles, thumbnails and selection drawn for the previous size of the
        /// rectangle to its new size, so a zoom does not show them out of place until they are
        /// drawn again. Returns the scale applied on each axis; NaN when there was no previous size
        /// to scale from (a new rectangle, or an empty one).
        /// </summary>
        protected virtual Point scaleRect()
        {
            if (_previousRect.IsEmpty || _rect.IsEmpty || _previousRect.Width <= 0 || _previousRect.Height <= 0)
            {
                return new Point(double.NaN, double.NaN);
            }

            var scale = new Point(_rect.Width / _previousRect.Width, _rect.Height / _previousRect.Height);
            if (scale.X == 1 && scale.Y == 1)
            {
                return scale;
            }

            ScaleItems(_tiles, scale);
            ScaleItems(_thumbs, scale);
            ScaleItems(_selectionOverlay, scale);
            _previousRect = _rect;
            NotifyPropertyChanged("Tiles");
            NotifyPropertyChanged("Thumbs");
            NotifyPropertyChanged("SelectionOverlay");
            return scale;
        }

        private static void ScaleItems(IEnumerable<RectViewModel> items, Point scale)
        {
            foreach (RectViewModel item in items)
            {
                Rect r = item.rect;
                item.rect = new Rect(r.X * scale.X, r.Y * scale.Y, r.Width * scale.X, r.Height * scale.Y);
            }
        }
    }
}
