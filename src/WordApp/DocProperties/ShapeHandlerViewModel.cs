using System;
using System.Windows;
using MiraLor;
using MiraLor.MeasurementUnits;
using quarefen.MeasureTypes;
using quarefen.wordbe;
using MiraLor.ViewModels;

namespace WordApp.DocProperties
{
    /// <summary>
    /// View model for one resize or adjust handle of a selected shape; while a drag is running,
    /// point writes go through the shape editor instead of being stored directly.
    /// </summary>
    class ShapeHandlerViewModel : ViewModelBase, IPointViewModel
    {
        public event EventHandler PointMoved;

        public event EventHandler PointReleased;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="idx">Index</param>
        /// <param name="graphicSize">GraphicSize</param>
        /// <param name="shapeEditor">WordShapeEditor</param>
        public ShapeHandlerViewModel(uint idx, Size graphicSize, ShapeEditorHolder shapeEditor)
        {
            _idx = idx;
            _graphicSize = graphicSize;
            _shapeEditorHolder = shapeEditor;
            _isMoving = false;
            _pixelsAndIPs = new PixelsTwipsAndIPs();
        }

        /// <summary>
        /// Set and get the point.
        /// </summary>
        public Point Point
        {
            get
            {
                return _point;
            }

            set
            {
                // Setting the same point again raises no change notifications and, during a drag,
                // does not call the editor.
                if (_point != value)
                {
                    // During a drag the stored point is the position the editor reports back,
                    // which can differ from the requested one.
                    if (_isMoving)
                    {
                        _point = Move(value);
                    }
                    else
                    {
                        _point = value;
                        // Outside a drag the new point also becomes the drag origin, so the next
                        // drag measures offsets from here.
                        _originalPoint = value;
                    }

                    NotifyPropertyChanged("Point");
                    NotifyPropertyChanged("X");
                    NotifyPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// Return the X coordinate.
        /// </summary>
        public double X
        {
            get
            {
                return _point.X;
            }
        }

        /// <summary>
        /// Return the Y coordinate.
        /// </summary>
        public double Y
        {
            get
            {
                return _point.Y;
            }
        }

        /// <summary>
        /// Set and get graphic size.
        /// </summary>
        public Size GraphicSize
        {
            get
            {
                return _graphicSize;
            }

            set
            {
                _graphicSize = value;
            }
        }

        /// <summary>
        /// Start moving.
        /// </summary>
        public void StartedMoving()
        {
            // Without an editor the handle never enters moving mode, so later point writes are
            // stored as given.
            if (_shapeEditorHolder.ShapeEditor != null)
            {
                _shapeEditorHolder.ShapeEditor.dragHandleStarted(_idx);
                _isMoving = true;
                // Offsets in Move are measured from this point for the whole drag, not from the
                // previous move.
                _originalPoint = _point;
            }
        }

        /// <summary>
        /// Ended moving.
        /// </summary>
        public void EndedMoving()
        {
            _shapeEditorHolder.ShapeEditor?.commitHandlePosition();

            _isMoving = false;
            // Resetting the origin after commit makes the next drag start from the released
            // position.
            _originalPoint = _point;

            if (PointReleased != null)
            {
                PointReleased(this, null);
            }
        }

        /// <summary>
        /// Move the handle by point.
        /// </summary>
        /// <param name="point">Point</param>
        private Point Move(Point point)
        {
            if (_shapeEditorHolder.ShapeEditor != null)
            {
                // The offset is the total from the drag start; for a start of (10,10) and a point
                // of (25,4) the offset is (15,-6) pixels, converted to twips.
                Vector delta = point - _originalPoint;
                var deltaX = new DeviceIndependentPixels(delta.X);
                var deltaY = new DeviceIndependentPixels(delta.Y);

                // updates the handle position
                _shapeEditorHolder.ShapeEditor.updateHandlePositionWithOffsetFromOriginalHandlePosition(
                    _idx, (Twips)deltaX, (Twips)deltaY);

                // notifies the view there was a change
                if (PointMoved != null)
                {
                    PointMoved(this, null);
                }

                // returns the new handle position
                PointF pointF = _shapeEditorHolder.ShapeEditor.getSelectedGraphicHandlerPosition(_idx);
                // The editor returns a position relative to the graphic, so scaling by its size
                // gives pixels; (0.5,0.25) on a 200x80 graphic gives (100,20).
                return new Point(pointF.x * _graphicSize.Width, pointF.y * _graphicSize.Height);
            }

            // returns the same point
            return point;
        }

        /// <summary>
        /// Contains the real point.
        /// </summary>
        private Point _point;

        /// <summary>
        /// Contains the point where the current drag started.
        /// </summary>
        private Point _originalPoint;

        /// <summary>
        /// Contains the idx.
        /// </summary>
        private uint _idx;

        /// <summary>
        /// Contains the graphic size.
        /// </summary>
        private Size _graphicSize;

        /// <summary>
        /// Contains the shapeEditor.
        /// </summary>
        private ShapeEditorHolder _shapeEditorHolder;

        /// <summary>
        /// Contains true, it is moving ; false - otherwise.
        /// </summary>
        private bool _isMoving;

        /// <summary>
        /// Contains the helper for conversions.
        /// </summary>
        private PixelsTwipsAndIPs _pixelsAndIPs;
    }
}
