// Stands in for the native document engine: the sheet of the selected shapes (selection, crop mode, rotation).
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Works on the shapes that a shapes editor has selected: their rotation, the crop mode and
    /// an edit in progress. The wrapper is built over the shapes editor's native handle.
    /// </summary>
    public class ShapesSheetEditor : NativeWrapper
    {
        private bool _cropMode;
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
            return _cropMode;
        }

        public void cropModeEnd()
        {
            _cropMode = false;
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
