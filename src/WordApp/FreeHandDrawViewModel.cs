using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor;
using quarefen.wordbe;
using Cursor = System.Windows.Input.Cursor;

namespace WordApp
{
    /// <summary>
    /// The surface on which the user draws a freehand shape with the pen. It lies over the
    /// viewport while a drawing is active and collects the strokes; when the pen is lifted the
    /// presenter turns them into a drawing on the page (EndFreeHandDrawing). Stroke points are
    /// relative to the surface's top-left corner (Left, Top), in device-independent units.
    /// </summary>
    public class FreeHandDrawViewModel : RectViewModel
    {
        /// <summary>
        /// The width of the drawn line, in twips (one point).
        /// </summary>
        private const int DefaultStrokeWidthTwips = 20;

        private static Cursor CursorFreeHandDrawing = null;

        private readonly WordBasePresenterViewModel _presenter;
        private readonly PixelsTwipsAndIPs _pixelsAndIPs;

        private bool _active;
        private StrokeCollection _strokes = new StrokeCollection();
        private Cursor _cursor;
        private DrawingAttributes _drawingAttributes = new DrawingAttributes();

        public FreeHandDrawViewModel(WordBasePresenterViewModel presenter, PixelsTwipsAndIPs pixelsAndIPs)
        {
            _presenter = presenter;
            _pixelsAndIPs = pixelsAndIPs;
        }

        /// <summary>
        /// True from StartFreeHandDrawing until the drawing is finished or cancelled; the view
        /// routes the mouse and the keyboard to the surface meanwhile.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            private set
            {
                if (_active != value)
                {
                    _active = value;
                    NotifyPropertyChanged("Active");
                    NotifyPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// Shows the surface only while a drawing is active.
        /// </summary>
        public Visibility Visibility => Active ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// The strokes drawn so far; the surface adds to this collection.
        /// </summary>
        public StrokeCollection Strokes
        {
            get { return _strokes; }
            private set
            {
                _strokes = value;
                NotifyPropertyChanged("Strokes");
            }
        }

        /// <summary>
        /// The visible part of the document (whole-view coordinates), which the surface covers;
        /// the presenter keeps it up to date as the view scrolls and zooms.
        /// </summary>
        public Rect Viewport
        {
            get { return rect; }
            set { rect = value; }
        }

        /// <summary>
        /// Pen attributes of the surface: the line width follows the zoom.
        /// </summary>
        public DrawingAttributes DrawingAttributes => _drawingAttributes;

        /// <summary>
        /// Where the drawing goes into the document, as found when the drawing started.
        /// </summary>
        public HitGraphicArea InsertLocation { get; private set; }

        /// <summary>
        /// The width of the line that the document gets, in twips.
        /// </summary>
        public int FreeDrawStrokeWidthTwips => DefaultStrokeWidthTwips;

        /// <summary>
        /// The mouse cursor over the surface: the pen where a drawing can start, the arrow
        /// elsewhere.
        /// </summary>
        public Cursor Cursor
        {
            get { return _cursor; }
            private set
            {
                if (_cursor != value)
                {
                    _cursor = value;
                    NotifyPropertyChanged("Cursor");
                }
            }
        }

        /// <summary>
        /// Lays the surface over the viewport (whole-view coordinates) and starts collecting
        /// strokes for a drawing inserted at location.
        /// </summary>
        public void StartFreeHandDrawing(Rect viewport, HitGraphicArea location)
        {
            InsertLocation = location;
            Viewport = viewport;
            double width = _pixelsAndIPs.twipsToIP((double)FreeDrawStrokeWidthTwips);
            _drawingAttributes = new DrawingAttributes
            {
                Color = Colors.Black,
                Width = width,
                Height = width,
                FitToCurve = true
            };
            NotifyPropertyChanged("DrawingAttributes");
            Strokes = new StrokeCollection();
            UpdateCursor(true);
            Active = true;
        }

        /// <summary>
        /// Ends the drawing. Unless cancelled, the strokes drawn are handed to the presenter,
        /// which inserts them into the document; a cancelled or empty drawing inserts nothing.
        /// Does nothing when no drawing is active.
        /// </summary>
        public void FinishFreeHandDrawing(bool cancel)
        {
            if (!Active)
            {
                return;
            }

            Active = false;
            if (!cancel && Strokes.Count > 0)
            {
                _presenter.EndFreeHandDrawing(this);
            }
            Strokes = new StrokeCollection();
            InsertLocation = default(HitGraphicArea);
        }

        /// <summary>
        /// Shows the pen cursor where a drawing can start and the arrow elsewhere.
        /// </summary>
        public void UpdateCursor(bool canDraw)
        {
            Cursor = canDraw ? CursorUtils.EnsureCursor(ref CursorFreeHandDrawing, "FreeDraw.cur") : Cursors.Arrow;
        }
    }
}
