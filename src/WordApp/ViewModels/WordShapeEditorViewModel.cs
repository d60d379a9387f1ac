/*
 * Word-specific shape editor that tracks crop mode across the base editor's callbacks and resolves
 * hit tests for points that fall on a page other than the current one. A private flag remembers
 * that a crop began, so the crop can be ended when editing or the graphic selection moves on. Crop
 * is offered only while a graphic is selected. For hit tests, the point is mapped back through the
 * transform and checked against the cursor's page. When it lands on another page, the point is
 * shifted by the difference between the page offsets before the page-aware base hit test runs.
 */
using System;
using System.Windows;
using System.Windows.Media;
using DocumentLibrary;
using quarefen.wordbe;
using TextEditing;
using WordApp.PageView;
using WordApp.ViewModels.Mouse;

namespace WordApp.ViewModels
{
    class WordShapeEditorViewModel : ShapeEditorViewModel
    {
        public PixelsTwipsAndIPs PixelsAndIPs;

        /// <summary>
        /// Set from IsCrop when a crop starts and cleared when it ends. EndCropIfNeeded and the
        /// selection-change check use it to tell that a crop was active.
        /// </summary>
        private bool _isCrop = false;

        public readonly GraphicViewModel GraphicViewModel;

        public WordShapeEditorViewModel(GraphicViewModel graphicViewModel, PixelsTwipsAndIPs pixelsAndIPs, Func<bool> canEditDocument)
            : base(graphicViewModel, canEditDocument: canEditDocument, getAdditionalShapeValues: _ => false)
        {
            GraphicViewModel = graphicViewModel;
            PixelsAndIPs = pixelsAndIPs;
        }

        public MouseSelectionCommand MouseSelectionCommand => GraphicViewModel?.Model?.DocumentViewModel?.MouseSelectionCommand;

        public override bool AnyCropAvailable
        {
            get
            {
                // Crop options are hidden when no graphic is selected, including when
                // GraphicViewModel is null.
                if (GraphicViewModel?.HasSelectedGraphic != true) return false;
                return base.AnyCropAvailable;
            }
        }

        public override bool CanCrop
        {
            get
            {
                if (GraphicViewModel?.HasSelectedGraphic != true) return false;
                return base.CanCrop;
            }
        }

        public void EndCropIfNeeded()
        {
            // Ends the engine's crop mode only if it is still active, then runs OnCropEnded in
            // either case, which clears the flag.
            if (_isCrop)
            {
                if (ShapesSheetEditor?.isCropModeActive() == true)
                {
                    ShapesSheetEditor?.cropModeEnd();
                }

                OnCropEnded();
            }
        }

        public override void OnCropStarted()
        {
            GraphicViewModel?.Model?.UpdateDebugInfo();
            // The flag copies IsCrop rather than being set to true, so a start callback outside
            // crop mode leaves it false.
            _isCrop = IsCrop;
            base.OnCropStarted();
        }

        public override void OnCropEnded()
        {
            GraphicViewModel?.Model?.UpdateDebugInfo();
            base.OnCropEnded();
            _isCrop = false;
        }

        public void CancelChangesAndClearShapeSelection()
        {
            if (HasSelectedShape)
            {
                // Pending shape edits are cancelled before the selection is cleared, and both
                // engine calls run inside ModifyShapeSelection.
                ModifyShapeSelection(() =>
                {
                    if (ShapesSheetEditor.isPerformingChanges())
                    {
                        ShapesSheetEditor.cancelChanges();
                    }

                    ShapesSheetEditor.clearShapeSelection();
                });
            }
        }

        public void EndCropOnSelectedGraphicChangeIfNeeded()
        {
            // End crop if canceled (e.g. double click to cropped graphic)
            if (_isCrop && !IsCrop)
            {
                OnCropEnded();
            }
        }

        private (Point point, int pageIdx)? GetPointInNonActivePage(Point modelPoint, GeneralTransform uiToModelTransform)
        {
            // Maps the point through the inverse of the given transform before the cursor lookup.
            Point initialPageModelPoint = uiToModelTransform.Inverse.Transform(modelPoint);

            Cursor beCursor = GraphicViewModel?.Model?.GetCursorShapeEditorPosition(initialPageModelPoint);

            // No valid cursor at that point yields null, and callers then fall back to the
            // single-page hit test.
            if (beCursor == null || !beCursor.isValid())
            {
                return null;
            }

            var hitPageIdx = beCursor.getPageIdx();

            // A hit whose page index equals Idx also returns null, so only points on a different
            // page are rewritten.
            if (hitPageIdx == Idx)
            {
                return null;
            }

            Rect? hitPageRectInPixels = (GraphicViewModel?.Model as WordPagesViewModel)?.PageRectInPixels(hitPageIdx);

            if (hitPageRectInPixels == null)
            {
                return null;
            }

            // The page rectangle arrives in pixels and is converted to independent pixels before
            // it is subtracted from PageOffset.
            hitPageRectInPixels = PixelsAndIPs.pixelsToIP(hitPageRectInPixels.Value);

            // Example: with PageOffset (0, 1200) and the hit page at (0, 2400), the offset is (0,
            // -1200). The point moves by that amount and is then mapped back with the forward
            // transform.
            var hitPageOffset = new Vector(GraphicViewModel.PageOffset.X - hitPageRectInPixels.Value.X, GraphicViewModel.PageOffset.Y - hitPageRectInPixels.Value.Y);
            var hitPageModelPoint = initialPageModelPoint + hitPageOffset;
            Point nonActivePagePoint = uiToModelTransform.Transform(hitPageModelPoint);

            return (nonActivePagePoint, hitPageIdx);
        }

        public bool IsOverText(Point modelPoint, GeneralTransform uiToModelTransform)
        {
            (Point point, int pageIdx)? pointInNonActivePage = GetPointInNonActivePage(modelPoint, uiToModelTransform);

            // A point on another page uses the page-aware overload with the rewritten point.
            // Otherwise the original point is tested with the single-argument overload.
            if (pointInNonActivePage != null)
            {
                return SheetHitText(pointInNonActivePage.Value.point, pointInNonActivePage.Value.pageIdx) != null;
            }

            return SheetHitText(modelPoint) != null;
        }

        public Shape SheetHitShape(Point modelPoint, GeneralTransform uiToModelTransform)
        {
            (Point point, int pageIdx)? pointInNonActivePage = GetPointInNonActivePage(modelPoint, uiToModelTransform);

            // Same routing as IsOverText: the rewritten point and page index go to the page-aware
            // overload, and otherwise the original point is tested.
            if (pointInNonActivePage != null)
            {
                return SheetHitShape(pointInNonActivePage.Value.point, pointInNonActivePage.Value.pageIdx);
            }

            return SheetHitShape(modelPoint);
        }

    }
}
