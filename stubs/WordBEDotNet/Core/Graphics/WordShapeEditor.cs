// Stands in for the native document engine: the editor of the selected graphic's handles.
using System;
using System.Collections.Generic;
using System.Linq;
using quarefen.MeasureTypes;
using quarefen.wordbe.Model;

namespace quarefen.wordbe
{
    /// <summary>
    /// Drags the resize handles of the graphic selected in a presentation's editor. The handles
    /// are numbered clockwise from the top-left corner: 0 top-left, 1 top, 2 top-right, 3 right,
    /// 4 bottom-right, 5 bottom, 6 bottom-left, 7 left. A drag resizes the graphic from the size
    /// it had when the drag started; commitHandlePosition makes the change one undo step. While
    /// a picture is cropped, the handles crop it: what the frame leaves out is cut off, no further
    /// out than the picture reaches.
    /// </summary>
    public partial class WordShapeEditor : EngineObject
    {
        private static readonly float[,] HandlePositions =
        {
            { 0f, 0f }, { 0.5f, 0f }, { 1f, 0f }, { 1f, 0.5f }, { 1f, 1f }, { 0.5f, 1f }, { 0f, 1f }, { 0f, 0.5f }
        };

        /// <summary>A graphic is not made smaller than this, in twips.</summary>
        private const float MinSize = 72f;

        internal readonly EditorView Editor;
        private GraphicRecord _dragged;
        private float _x;
        private float _y;
        private float _width;
        private float _height;

        internal WordShapeEditor(EditorView editor)
        {
            Editor = editor;
        }

        internal List<GraphicRecord> SelectedGraphics => Editor.SelectedGraphics;

        private GraphicRecord Graphic => Editor.SelectedGraphics.FirstOrDefault();

        public void dragHandleStarted(uint handleIndex)
        {
            _dragged = Graphic;
            if (_dragged != null)
            {
                _x = _dragged.X;
                _y = _dragged.Y;
                _width = _dragged.Width;
                _height = _dragged.Height;
            }
        }

        /// <summary>
        /// Moves a handle by an offset from where it was when the drag started (twips at zoom 1,
        /// so divided by the presentation's zoom): the graphic's sides under the handle follow,
        /// its other sides stay.
        /// </summary>
        public void updateHandlePositionWithOffsetFromOriginalHandlePosition(uint handleIndex, Twips dx, Twips dy)
        {
            if (_dragged == null || handleIndex >= HandlePositions.GetLength(0))
            {
                return;
            }
            float hx = HandlePositions[handleIndex, 0];
            float hy = HandlePositions[handleIndex, 1];
            float offsetX = (dx?.Value ?? 0) / Editor.Presentation.Zoom;
            float offsetY = (dy?.Value ?? 0) / Editor.Presentation.Zoom;
            if (hx == 0f)
            {
                float width = Math.Max(MinSize, _width - offsetX);
                _dragged.X = _x + _width - width;
                _dragged.Width = width;
            }
            else if (hx == 1f)
            {
                _dragged.Width = Math.Max(MinSize, _width + offsetX);
            }
            if (hy == 0f)
            {
                float height = Math.Max(MinSize, _height - offsetY);
                _dragged.Y = _y + _height - height;
                _dragged.Height = height;
            }
            else if (hy == 1f)
            {
                _dragged.Height = Math.Max(MinSize, _height + offsetY);
            }
        }

        /// <summary>
        /// Where a handle is, relative to the graphic's size as it was when the drag started
        /// (0,0 its top-left corner, 1,1 its bottom-right one).
        /// </summary>
        public PointF getSelectedGraphicHandlerPosition(uint handleIndex)
        {
            GraphicRecord graphic = _dragged ?? Graphic;
            if (graphic == null || handleIndex >= HandlePositions.GetLength(0))
            {
                return new PointF(0, 0);
            }
            float width = _dragged != null ? _width : graphic.Width;
            float height = _dragged != null ? _height : graphic.Height;
            float x = graphic.X + HandlePositions[handleIndex, 0] * graphic.Width;
            float y = graphic.Y + HandlePositions[handleIndex, 1] * graphic.Height;
            float originX = _dragged != null ? _x : graphic.X;
            float originY = _dragged != null ? _y : graphic.Y;
            return new PointF(width > 0 ? (x - originX) / width : 0, height > 0 ? (y - originY) / height : 0);
        }

        /// <summary>
        /// Ends the drag: the new size and place become one undoable change.
        /// </summary>
        public void commitHandlePosition()
        {
            if (_dragged == null)
            {
                return;
            }
            float x = _dragged.X;
            float y = _dragged.Y;
            float width = _dragged.Width;
            float height = _dragged.Height;
            _dragged.X = _x;
            _dragged.Y = _y;
            _dragged.Width = _width;
            _dragged.Height = _height;
            TextDocument document = Editor.Document;
            document.BeginChange("Resize");
            GraphicRecord graphic = document.Graphics.FirstOrDefault(g => g.Id == _dragged.Id) ?? _dragged;
            if (Editor.CropMode && graphic.Kind == GraphicKind.Picture)
            {
                float[] crop = EditorView.Crop(graphic);
                float left = Math.Max(-crop[0], x - _x);
                float top = Math.Max(-crop[1], y - _y);
                float right = Math.Max(-crop[2], _x + _width - x - width);
                float bottom = Math.Max(-crop[3], _y + _height - y - height);
                x = _x + left;
                y = _y + top;
                width = _width - left - right;
                height = _height - top - bottom;
                graphic.Props.Set("crop", new[] { crop[0] + left, crop[1] + top, crop[2] + right, crop[3] + bottom });
            }
            graphic.X = x;
            graphic.Y = y;
            graphic.Width = width;
            graphic.Height = height;
            _dragged = null;
            document.EndChange();
        }
    }
}
