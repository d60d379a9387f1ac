/*
 * Shows a live preview while the user drags out a new shape and passes the final rectangle to an
 * insert callback. PrepareCreateShapeByDrag arms the mode, and StartCreateShapeByDrag fixes the
 * anchor and hooks main window keys. UpdateCreateShapeByDrag turns each mouse delta into signed
 * sizes and rebuilds the geometry, and CreateShapeViaDrag or EndCreateShapeByDrag finish and
 * unhook. Left, Top, Width and Height are derived from the anchor, the signed sizes and the drag
 * mode, so the size setters also notify the derived values. Ctrl grows the shape around the
 * anchor, and Shift keeps its ratio.
 */
using quarefen.wordbe;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace WordApp
{
	public class InsertShapeViewModel : MiraLor.ViewModelBase
	{
		/// <summary>
		/// 144 twips is a tenth of an inch. It is the least width or height a non-line shape gets
		/// in the preview, and in a final rectangle with one collapsed side.
		/// </summary>
		private const double MIN_SHAPE_WIDTH_AS_CHAR_LEVEL_IN_TWIPS = 144.0;

		private DragMode MouseDragMode { get; set; }

		private Point _selectedEdgePosition;
		public Point SelectedEdgePosition
		{
			get { return _selectedEdgePosition; }
			set
			{
				_selectedEdgePosition = value;

				NotifyPropertyChanged("Top");
				NotifyPropertyChanged("Left");
			}
		}

		public bool ShouldInsertShapeByDrag
		{
			get
			{
				return Visible;
			}
		}

		/// <summary>
		/// The last drag deltas are kept so a Shift or Ctrl change can redraw the preview without
		/// new mouse movement.
		/// </summary>
		private Point _mouseDragDelta;

		private bool _visible;

		private bool _isInInsertShapeByDragging;
		public bool IsInInsertShapeByDragging
		{
			get
			{
				return _isInInsertShapeByDragging;
			}
			set
			{
				_isInInsertShapeByDragging = value;

				NotifyPropertyChanged("IsInInsertShapeByDragging");
			}
		}

		/// <summary>
		/// These sizes are signed: negative when the pointer is left of or above the anchor. Width
		/// and Height expose only their absolute values.
		/// </summary>
		private double _width = 1;
		private double _height = 1;


		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				 _visible = value;
				 NotifyPropertyChanged("Visibility");
			}
		}		

		/// <summary>
		/// Example: with anchor X 100, _width -30 gives Left 70 and Width 30. Under CentralSymetry,
		/// both _width 30 and _width -30 give Left 70 and Width 60, centered on the anchor.
		/// </summary>
		public double Left
		{
			get
			{
				if(_width < 0)
				{
					return SelectedEdgePosition.X + _width;
				}
				if (MouseDragMode == DragMode.CentralSymetry)
				{
					return SelectedEdgePosition.X - _width;
				}
				return SelectedEdgePosition.X;
			}
		}

		public double Top
		{
			get
			{
				if (_height < 0)
				{
					return SelectedEdgePosition.Y + _height;
				}
				if (MouseDragMode == DragMode.CentralSymetry)
				{
					return SelectedEdgePosition.Y - _height;
				}
				return SelectedEdgePosition.Y;
			}
		}

		public double Width
		{
			get
			{
				if (MouseDragMode == DragMode.CentralSymetry)
				{
					return Math.Abs(_width) * 2;
				}
				return Math.Abs(_width);
			}
			set
			{
				_width = value;
				NotifyPropertyChanged("Width");
				NotifyPropertyChanged("Left");
				NotifyPropertyChanged("FlipX");
				NotifyPropertyChanged("FlipXD");
			}
		}

		public double Height
		{
			get
			{
				if (MouseDragMode == DragMode.CentralSymetry)
				{
					return Math.Abs(_height) * 2;
				}
				return Math.Abs(_height);
			}
			set
			{
				_height = value;
				NotifyPropertyChanged("Height");
				NotifyPropertyChanged("Top");
				NotifyPropertyChanged("FlipY");
				NotifyPropertyChanged("FlipYD");
			}
		}

		public bool AllowFlip { get; set; }
        
		/// <summary>
		/// The shape mirrors only for types that allow flipping while dragging, and FlipXD gives
		/// the matching -1 or 1 scale.
		/// </summary>
		public bool FlipX
		{
			get
			{
				return AllowFlip && _width < 0;
			}
		}
		
		public double FlipXD
		{
			get
			{
				return FlipX ? -1 : 1;
			}
		}

		public bool FlipY
		{
			get
			{
				return AllowFlip && _height < 0;
			}
		}
		
		public double FlipYD
		{
			get
			{
				return FlipY? -1: 1;
			}
		}

		public Visibility Visibility
		{
			get
			{
				return Visible ? Visibility.Visible : Visibility.Hidden;
			}
		}

		private Action<InsertShapeArgs> _insertShapeCommand;

		private PixelsTwipsAndIPs _pixelsAndIPs;
		private WBEWordDocument _wordDocument;

		public InsertShapeViewModel()
		{
			Reset();
		}

		public InsertShapeViewModel(Action<InsertShapeArgs> insertShapeCommand, PixelsTwipsAndIPs pixelsAndIPs, WBEWordDocument wordDocument)
		{
			_pixelsAndIPs = pixelsAndIPs;
			_insertShapeCommand = insertShapeCommand;
			_wordDocument = wordDocument;
		}

		private ShapeType _shapeType = ShapeType.UnknownShapeType;

		public ShapeType ShapeType
		{
			get { return _shapeType; }
			// Setting this starts the manager's insert for the document. Reset writes the field
			// directly, so resetting starts none.
			set
			{
				_shapeType = value;
				InsertShapesManager.startInsertShape(_shapeType, _wordDocument);

				NotifyPropertyChanged("ShapeType");
			}
		}

		private bool _isShapeLine;
		public bool IsShapeLine
		{
			get { return _isShapeLine; }
			set
			{
				_isShapeLine = value;
			}
		}

		private Geometry _fillGeometry;
		public Geometry FillGeometry
		{
			get { return _fillGeometry;}
			set
			{
				_fillGeometry = value;
				NotifyPropertyChanged("FillGeometry");
			}
		}
		
		private Geometry _strokeGeometry;
		public Geometry StrokeGeometry
		{
			get { return _strokeGeometry;}
			set
			{
				_strokeGeometry = value;
				NotifyPropertyChanged("StrokeGeometry");
			}
		}

		private double _shapeRatio = 1;

		/// <summary>
		/// Non-line shapes are held to at least 144 twips per side so a tiny drag still shows an
		/// outline. Fill and stroke geometry are built separately, each shrunk by the stroke
		/// thickness on both sides. The shape ratio is cached here for ApplySizeRatio.
		/// </summary>
		public void UpdateShape()
		{
			double width = Width;
			double height = Height;
			double minShapeWidthAsCharLevelInIps = _pixelsAndIPs.twipsToIP(MIN_SHAPE_WIDTH_AS_CHAR_LEVEL_IN_TWIPS);
			if (!IsShapeLine && width < minShapeWidthAsCharLevelInIps)
			{
				width = minShapeWidthAsCharLevelInIps;
			}
			if (!IsShapeLine && height < minShapeWidthAsCharLevelInIps)
			{
				height = minShapeWidthAsCharLevelInIps;
			}
			FillGeometry = InsertShapesManager.shapeGeometryForInsertingShape((int)(width - OutlineStrokeThickness * 2.0), (int)(height - OutlineStrokeThickness*2.0), true, false);
			StrokeGeometry = InsertShapesManager.shapeGeometryForInsertingShape((int)(width - OutlineStrokeThickness * 2.0), (int)(height - OutlineStrokeThickness*2.0), false, true);
			OutlineStroke = InsertShapesManager.shapeStrokeBrushForInsertingShape();
			OutlineStrokeThickness = InsertShapesManager.shapeStrokeThickness();
			OutlineFill = InsertShapesManager.shapeFillBrushForInsertingShape();
			_shapeRatio = InsertShapesManager.GetShapeRatio(_shapeType);
		}

		private Brush _shapeOutlineStrokeBrush;
		public Brush OutlineStroke
		{
			get { return _shapeOutlineStrokeBrush; }
			set
			{
				_shapeOutlineStrokeBrush = value;
				NotifyPropertyChanged("OutlineStroke");
			}
		}

		private Brush _shapeOutlineFillBrush;
		public Brush OutlineFill
		{
			get { return _shapeOutlineFillBrush; }
			set
			{
				_shapeOutlineFillBrush = value;
				NotifyPropertyChanged("OutlineFill");
			}
		}

		private double _outlineStrokeThickness;
		public double OutlineStrokeThickness
		{
			get { return _outlineStrokeThickness; }
			set
			{
				_outlineStrokeThickness = value;
				NotifyPropertyChanged("OutlineStrokeThickness");
			}
		}
		
		private HitGraphicArea _location;

		public HitGraphicArea Location {
			get { return _location; }
			set { _location = value; }
		}

		public void Reset()
		{
			Location = HitGraphicArea.MAIN_TEXT_AREA;
			Visible = false;
			_shapeType = ShapeType.UnknownShapeType;
			_selectedEdgePosition = new Point(-1,-1);
			Width = 1;
			Height = 1;
			FillGeometry = null;
			StrokeGeometry = null;
		}

		/// <summary>
		/// Runs before the mouse press: it resets, selects the type, reads the type's line and flip
		/// rules and shows the preview. While the mode is armed, any command executed ends the
		/// insert.
		/// </summary>
		public void PrepareCreateShapeByDrag(ShapeType shapeType, HitGraphicArea location)
		{
			Reset();
			Location = location;
			IsInInsertShapeByDragging = false;
			ShapeType = shapeType;
			IsShapeLine = InsertShapesManager.IsShapeLine(shapeType);
			AllowFlip = InsertShapesManager.AllowFlipWhileCreateDrag(shapeType);
			Width = 1;
			Height = 1;
			Visible = true;

			MiraLor.DelegateAndRoutedCommandsManager.PreviewCommandExecute += DelegateAndRoutedCommandsManager_PreviewCommandExecute;
		}

		/// <summary>
		/// Each handler is removed before it is added. Delegates for the same method and instance
		/// compare equal, so repeated starts keep one subscription.
		/// </summary>
		public void StartCreateShapeByDrag(Point start)
		{
			IsInInsertShapeByDragging = true;
			SelectedEdgePosition = start;
			Visible = true;
			Width = 1;
			Height = 1;

		    System.Windows.Input.KeyEventHandler sizeWithShiftOrCtrlKeyHandler = InsertShapeResize_KeyDown;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyDown -= sizeWithShiftOrCtrlKeyHandler;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyDown += sizeWithShiftOrCtrlKeyHandler;

		    System.Windows.Input.KeyEventHandler sizeWithShiftOrCtrlReleasedKeyHandler = InsertShapeResize_KeyUp;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyUp -= sizeWithShiftOrCtrlReleasedKeyHandler;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyUp += sizeWithShiftOrCtrlReleasedKeyHandler;
		}

		void DelegateAndRoutedCommandsManager_PreviewCommandExecute(object sender, EventArgs e)
		{
			EndCreateShapeByDrag();
		}

		/// <summary>
		/// Does nothing unless a drag has started. Modifier keys are read on every call, so the
		/// mode follows the keys held at that moment.
		/// </summary>
		public void UpdateCreateShapeByDrag(double xDelta, double yDelta)
		{
			if (IsInInsertShapeByDragging)
			{
				_mouseDragDelta.X = xDelta;
				_mouseDragDelta.Y = yDelta;

				if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
				{
					MouseDragMode = DragMode.CentralSymetry;
				}
				else
				{
					MouseDragMode = DragMode.Rectangular;
				}

				if ((System.Windows.Input.Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift)
				{
					ApplySizeRatio(xDelta, yDelta);
				}
				else
				{
					Width = xDelta;
					Height = yDelta;
				}
				UpdateShape();
			}
		}

		/// <summary>
		/// The larger side, measured in width units, leads. Example with ratio 2 and deltas (50,
		/// 40): 40*2=80 exceeds 50, so Height is 40 and Width is 80 with xDelta's sign. For lines,
		/// a side under a quarter of the other snaps to zero, so ratio 1 with deltas (100, 10)
		/// gives Width 100 and Height 0.
		/// </summary>
		private void ApplySizeRatio(double xDelta, double yDelta)
		{
			if (Math.Abs(yDelta * _shapeRatio) > Math.Abs(xDelta))
			{
				Height = yDelta;
				if (IsShapeLine && (Math.Abs(yDelta * _shapeRatio) > Math.Abs(4.0 * xDelta)))
				{
					Width = 0;
				}
				else
				{
					Width = Math.Abs(yDelta * _shapeRatio) * Math.Sign(xDelta);
				}
			}
			else
			{
				Width = xDelta;
				if (IsShapeLine && (Math.Abs(4.0 * yDelta * _shapeRatio) < Math.Abs(xDelta)))
				{
					Height = 0;
				}
				else if (_shapeRatio > 0)
				{
					Height = Math.Abs(xDelta / _shapeRatio) * Math.Sign(yDelta);
				}
				else
				{
					// With no usable ratio, only the direction is kept: -1, 0 or 1.
					Height = Math.Sign(yDelta);
				}
			}
		}

		/// <summary>
		/// A click where both sizes are at most 1 gets a width of 1440 twips, one inch. Its height
		/// comes from the ratio, or matches the width when the ratio is near zero. The callback
		/// runs before the drag is ended.
		/// </summary>
		public void CreateShapeViaDrag()
		{
			var rect = new Rect(Left, Top, Width, Height);
			if (Width <= 1 && Height <= 1)
			{
				rect.Width = _pixelsAndIPs.twipsToIP(1440);
				_shapeRatio = InsertShapesManager.GetShapeRatio(_shapeType);
				if (Math.Abs(_shapeRatio) > 0.001)
				{
					rect.Height = rect.Width / _shapeRatio;
				}
				else
				{
					rect.Height = rect.Width;
				}
			}
			else if (!IsShapeLine)
			{
				if (Height <= 1) //for shape Text, we do input with a whole char's height
				{
					rect.Height = _pixelsAndIPs.twipsToIP(MIN_SHAPE_WIDTH_AS_CHAR_LEVEL_IN_TWIPS);
					rect.Width = Width;
				}
				else if (Width <= 1)
				{
					rect.Width = _pixelsAndIPs.twipsToIP(MIN_SHAPE_WIDTH_AS_CHAR_LEVEL_IN_TWIPS);
					rect.Height = Height;
				}
			}

			var args = new InsertShapeArgs();
			args.ShapeType = ShapeType;
			args.ShapeStartClickPos = SelectedEdgePosition;
			args.RectInViewPort = rect;
			args.Location = Location;
            _insertShapeCommand?.Invoke(args);

			EndCreateShapeByDrag();
		}

		/// <summary>
		/// Works whether or not a drag is active. The manager's insert is ended only while
		/// dragging, but the preview is always hidden and all handlers are removed; removing a
		/// handler that was never added does nothing.
		/// </summary>
		public void EndCreateShapeByDrag()
		{
			if (IsInInsertShapeByDragging)
			{
				InsertShapesManager.endInsertShape();
			}

			IsInInsertShapeByDragging = false;
			Visible = false;
            
		    System.Windows.Input.KeyEventHandler sizeWithShiftOrCtrlKeyHandler = InsertShapeResize_KeyDown;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyDown -= sizeWithShiftOrCtrlKeyHandler;

		    System.Windows.Input.KeyEventHandler sizeWithShiftOrCtrlReleasedKeyHandler = InsertShapeResize_KeyUp;
            ((System.Windows.Application)MiraLor.MSApplication.Current).MainWindow.KeyUp -= sizeWithShiftOrCtrlReleasedKeyHandler;

			MiraLor.DelegateAndRoutedCommandsManager.PreviewCommandExecute -= DelegateAndRoutedCommandsManager_PreviewCommandExecute;
		}

		/// <summary>
		/// Key repeats are skipped. A Ctrl or Shift press or release redraws with the last deltas,
		/// so the mode switches at once.
		/// </summary>
		private void UpdateOnShiftOrCtrlKey(System.Windows.Input.KeyEventArgs e)
		{
			if (e.IsRepeat)
			{
				return;
			}

		    Key key = e.Key;
		    if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift)
		    {
		        UpdateCreateShapeByDrag(_mouseDragDelta.X, _mouseDragDelta.Y);
		        e.Handled = true;
		    }
		}

	    /// <summary>
	    /// Escape ends the drag without calling the insert callback.
	    /// </summary>
	    private void InsertShapeResize_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (IsInInsertShapeByDragging)
			{
				if (e.Key == Key.Escape)
				{
					EndCreateShapeByDrag();
					e.Handled = true;
					return;
				}
				UpdateOnShiftOrCtrlKey(e);
			}
		}

		private void InsertShapeResize_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (IsInInsertShapeByDragging)
			{
				UpdateOnShiftOrCtrlKey(e);
			}
		}
	}

	/// <summary>
	/// Passed to the insert callback: the shape type, the drag anchor, the final rectangle in view
	/// coordinates and the hit area.
	/// </summary>
	public class InsertShapeArgs
	{
		public ShapeType ShapeType { get; set; }
		public Point ShapeStartClickPos { get; set; }
		public Rect RectInViewPort { get; set; }
		public HitGraphicArea Location { get; set; }
	}
}
