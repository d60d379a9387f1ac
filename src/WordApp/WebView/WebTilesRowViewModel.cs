/*
 * Holds the view-model state for one row of rendered web-view tiles: the row's rectangle, its
 * sub-tiles (each with an id, rectangle and bitmap) and its selection-highlight rectangles.
 * UpdateFromParentTileInfo has to run first, because it creates the sub-tile collection and later
 * merges new layouts into that same collection by tile id. UpdateFromSubTileInfo only sets the
 * rectangle and bitmap of a sub-tile that is already in that collection. Every rectangle passes
 * through the caller's converter before it is stored, so all of them share one coordinate space.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using WordApp.ViewModels;

namespace WordApp.WebView
{
    class WebTilesRowViewModel : RectViewModel
    {
        /// <summary>
        /// Stays null until the first parent-tile update, and that null is how the merge and
        /// sub-tile updates know nothing has been laid out yet.
        /// </summary>
        ObservableCollection<WebTileViewModel> _tiles;
        /// <summary>
        /// Keeps the last selection rectangles even while hidden, so showing the overlay again
        /// needs no new data.
        /// </summary>
        List<SelectionOverlayViewModel> _selectionOverlayViewModel;
        bool _hideSelectionOverlay = false;

        public ObservableCollection<WebTileViewModel> Tiles { 
            get { return _tiles; }
            private set
            {
                _tiles = value;
                NotifyPropertyChanged("Tiles");
            }
        }

        public bool HideSelectionOverlay 
        { 
            get
            {
                return _hideSelectionOverlay;
            } 
            set
            {
                // Raises the change for "SelectionOverlay" instead of this property's own name, so
                // bindings re-read that list and get the empty list while hidden or the stored one
                // again when shown.
                SetProperty(ref _hideSelectionOverlay, value, "SelectionOverlay");
            }
        }

        public List<SelectionOverlayViewModel> SelectionOverlay
        {
            get
            {
                // A fresh empty list is returned each time while hidden; the stored rectangles are
                // left untouched.
                if (HideSelectionOverlay)
                    return new List<SelectionOverlayViewModel>();
                return _selectionOverlayViewModel;
            }
        }

        public Thickness SubTilesMargin
        {
            get
            {
                // Moves the sub-tile panel left by the row's own left edge, because sub-tile rects
                // are in the same space as the row's rect. For example, a row at Left 200 gives a
                // margin of -200, so a sub-tile at 200 is drawn at the row's left edge.
                return new Thickness(-rect.Left, 0, 0, 0);
            }
        }

        /// <summary>
        /// On the first call, builds one tile view model per sub-tile in order. Later calls walk
        /// the old and new lists together, reusing matched view models so their bitmaps survive and
        /// only their rects are refreshed.
        /// </summary>
        public void UpdateFromParentTileInfo(quarefen.wordbe.WBEWebTileInfo tilesInfo, ConvertRectDelegate rcConverter)
        {
            quarefen.wordbe.WebTilesVector subtiles = tilesInfo.getSubTiles();
            ObservableCollection<WebTileViewModel> currentVM = Tiles;
            if (currentVM == null)
            {
                currentVM = new ObservableCollection<WebTileViewModel>();
                foreach (var currentTile in subtiles)
                {
                    WebTileViewModel vm = new WebTileViewModel();
                    vm.TileId = currentTile.getTileId();
                    vm.rect = rcConverter(currentTile.getRect()); 
                    currentVM.Add(vm);
                }
            }
            else
            {
                int indexNewTiles = 0;
                int indexOldTiles = 0;
                // Runs until both lists are consumed; an exhausted side reports id -1 through the
                // sentinels below.
                while (indexNewTiles < subtiles.Count || indexOldTiles < currentVM.Count)
                {
                    int newTileId = -1;
                    if (indexNewTiles < subtiles.Count)
                        newTileId = subtiles[indexNewTiles].getTileId();
                    int oldTileId = -1;
                    if (indexOldTiles < currentVM.Count)
                        oldTileId = currentVM[indexOldTiles].TileId;
                    // Two ids can only be equal here when both lists still have tiles, because the
                    // loop ends once both sides are -1.
                    if (newTileId == oldTileId)
                    {
                        currentVM[indexOldTiles].rect = rcConverter(subtiles[indexNewTiles].getRect());
                        indexNewTiles++;
                        indexOldTiles++;
                    }
                    else
                    {
                        // On a mismatch an old tile absent from the remaining new tiles is dropped,
                        // otherwise the new one is inserted at the same spot; for old [1,2,3] and
                        // new [1,3], tile 2 is removed and 3 is then matched.
                        bool oldTileKept = false;
                        // Searches only the new tiles not yet consumed. A kept old tile must be
                        // found again later in the new list, so inserting new tiles before it is
                        // correct.
                        for (int i = indexNewTiles; i < subtiles.Count && oldTileId != -1; i++)
                            if (subtiles[i].getTileId() == oldTileId)
                                oldTileKept = true;
                        // Once the new list runs out, every remaining old tile fails this search
                        // and is removed one by one. The old index does not advance, because
                        // RemoveAt shifts the next tile into its slot.
                        if (oldTileId != -1 && !oldTileKept)
                        {
                            currentVM.RemoveAt(indexOldTiles);
                        }
                        else if (newTileId != -1)
                        {
                            // Reached for leftover new tiles after the old list runs out (old id
                            // -1), or when the old tile reappears later. For old [1,3] and new
                            // [1,2,3], tile 2 is inserted before 3, and 3 then matches.
                            WebTileViewModel vm = new WebTileViewModel();
                            vm.TileId = subtiles[indexNewTiles].getTileId();
                            vm.rect = rcConverter(subtiles[indexNewTiles].getRect());
                            currentVM.Insert(indexOldTiles, vm);
                            indexNewTiles++;
                            indexOldTiles++;
                        }
                    }
                }
            }
            // The row rect is updated before SubTilesMargin is announced, so bindings read the new
            // left edge.
            rect = rcConverter(tilesInfo.getRect());
            NotifyPropertyChanged("SubTilesMargin");
            // Assigning the same collection still raises "Tiles"; inserts and removals have
            // already been announced by the collection itself.
            Tiles = currentVM;
        }

        /// <summary>
        /// Does nothing before the first parent-tile update, or when no sub-tile has this id; in
        /// both cases the rect and bitmap are discarded.
        /// </summary>
        public void UpdateFromSubTileInfo(quarefen.wordbe.WBEWebTileInfo tileInfo, ConvertRectDelegate rcConverter)
        {
            if (Tiles == null)
                return;
            // The id is cast to int to compare it with the int TileId that was stored during the
            // parent update.
            int index = (int) tileInfo.getTileId();
            foreach (WebTileViewModel webTileVM in Tiles)
            {
                if (webTileVM.TileId == index)
                {
                    webTileVM.rect = rcConverter(tileInfo.getRect());
                    BitmapSource bitmap = tileInfo.getBitmap();
                    webTileVM.Bitmap = bitmap;
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the whole overlay list even while the overlay is hidden; the hidden getter
        /// still returns an empty list.
        /// </summary>
        internal void UpdateSelectionOverlay(quarefen.wordbe.RectFVector selectionTiles, ConvertRectDelegate rcConverter)
        {
            var overlayVM = prepareSelectionOverlayVM(selectionTiles, rcConverter);
            _selectionOverlayViewModel = overlayVM;
            NotifyPropertyChanged("SelectionOverlay");

        }

        private List<SelectionOverlayViewModel> prepareSelectionOverlayVM(quarefen.wordbe.RectFVector tiles, ConvertRectDelegate rcConverter)
        {
            var overlayVM = new List<SelectionOverlayViewModel>(tiles.Count);
            foreach (var currentTile in tiles)
            {
                SelectionOverlayViewModel vm = new SelectionOverlayViewModel();
                // The rectangle is built from left, top, width and height, then converted like
                // every other rect in this row.
                var rc = new Rect(currentTile.left, currentTile.top, currentTile.width(), currentTile.height());
                rc = rcConverter(rc);
                vm.rect = rc;
                overlayVM.Add(vm);
            }
            return overlayVM;
        }
    }

    class WebTileViewModel : RectViewModel
    {
        public int TileId;
        BitmapSource _bitmap = null;
        /// <summary>
        /// Raising the change for each assignment lets a bound image redraw when a sub-tile update
        /// delivers a new bitmap.
        /// </summary>
        public BitmapSource Bitmap
        {
            get { return _bitmap; }
            set
            {
                _bitmap = value;
                NotifyPropertyChanged("Bitmap");
            }
        }
    }
    class WebViewTestViewModel
    {
    }
}
