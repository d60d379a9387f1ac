// Stands in for the native document engine: the sheet of the selected shapes (selection, moves, crop mode, crop to fill or fit, rotation).
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Works on the shapes that a shapes editor has selected: their rotation, moves, the crop
    /// mode and an edit in progress. The wrapper is built over the shapes editor's native handle;
    /// the crop mode is its view's, so every wrapper over it reads the same.
    /// </summary>
    public class ShapesSheetEditor : NativeWrapper
    {
        private bool _performingChanges;

        public ShapesSheetEditor(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        /// <summary>
        /// The selected graphics, where the native object is a view or a shapes or handles editor
        /// that has them.
        /// </summary>
        private List<GraphicRecord> Selected => (NativeObject as EditorView)?.SelectedGraphics
            ?? (NativeObject as WordShapesEditor)?.SelectedGraphics ?? (NativeObject as WordShapeEditor)?.SelectedGraphics
            ?? new List<GraphicRecord>();

        private EditorView Editor => (NativeObject as EditorView) ?? (NativeObject as WordShapesEditor)?.Editor ?? (NativeObject as WordShapeEditor)?.Editor;

        /// <summary>
        /// The rotation of the first selected shape, in degrees.
        /// </summary>
        public double getSelectedShapesRotationDegrees()
        {
            GraphicRecord graphic = Selected.FirstOrDefault();
            object radians = graphic?.Props.Get<object>("rotationInRadiansProperty");
            return radians is IConvertible ? Convert.ToDouble(radians) * 180 / Math.PI : 0;
        }

        public bool isCropModeActive()
        {
            return Editor?.CropMode == true;
        }

        /// <summary>
        /// Starts cropping the selected picture (nothing else is cropped).
        /// </summary>
        public void cropModeStart()
        {
            if (Editor != null)
            {
                Editor.CroppedGraphicId = Selected.FirstOrDefault(g => g.Kind == GraphicKind.Picture)?.Id ?? WordBEDotNet.INVALID_OBJECT_ID;
                Editor.DocumentOwner?.RecordUIRepeat(uiDelegate => uiDelegate.toggleCrop());
            }
        }

        public void cropModeEnd()
        {
            if (Editor != null)
            {
                Editor.CroppedGraphicId = WordBEDotNet.INVALID_OBJECT_ID;
            }
        }

        /// <summary>
        /// Crops the selected picture to its frame, its proportions kept (one undo step): the
        /// picture covers the frame and what lies beyond it is cut off evenly on both sides.
        /// </summary>
        public void cropToFill()
        {
            CropToFrame(Math.Max);
        }

        /// <summary>
        /// Crops the selected picture so that it lies whole in its frame, centred, its proportions
        /// kept; the rest of the frame stays empty (a negative crop). One undo step.
        /// </summary>
        public void cropToFit()
        {
            CropToFrame(Math.Min);
        }

        private void CropToFrame(Func<float, float, float> scaleOf)
        {
            List<int> ids = Selected.Where(g => g.Kind == GraphicKind.Picture).Select(g => g.Id).ToList();
            Editor?.Change("Crop", () =>
            {
                foreach (GraphicRecord graphic in Editor.Document.Graphics.Where(g => ids.Contains(g.Id)))
                {
                    float[] crop = EditorView.Crop(graphic);
                    float width = graphic.Width + crop[0] + crop[2];
                    float height = graphic.Height + crop[1] + crop[3];
                    float scale = scaleOf(graphic.Width / width, graphic.Height / height);
                    float x = (width * scale - graphic.Width) / 2;
                    float y = (height * scale - graphic.Height) / 2;
                    graphic.Props.Set("crop", new[] { x, y, x, y });
                }
            });
        }

        /// <summary>
        /// Commits a drag of the selected shapes by an offset in the shape editor's units: they
        /// move by it, or while cropping the picture moves under its crop (one undo step).
        /// </summary>
        public void moveSelectedShapes(double dx, double dy)
        {
            float twips = 1440f / WordShapesEditor.UnitsPerInch;
            Editor?.MoveSelectedGraphics((float)dx * twips, (float)dy * twips);
        }

        public bool isPerformingChanges()
        {
            return _performingChanges;
        }

        public void cancelChanges()
        {
            _performingChanges = false;
        }

        public void clearShapeSelection()
        {
            Selected.Clear();
        }
    }
}
