using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DocumentLibrary;
using MiraLor;

namespace TextEditing
{
    /// <summary>
    /// Free-hand ink over the pages: the brush chosen, whether a stroke is being drawn or ink is being
    /// erased, and the strokes drawn so far on each page (in model units of the page). Choosing a brush
    /// starts inking and choosing none goes back to selecting objects; the owner is told through the
    /// callbacks so it can stop other editing first.
    /// </summary>
    public class InkViewModel : ViewModelBase
    {
        /// <summary>
        /// Distance (model units) within which the eraser takes a stroke away.
        /// </summary>
        private const double EraserRadius = 6.0;

        private readonly Func<InkEditor> _getInkEditor;
        private readonly Func<int> _getPageIdx;
        private readonly Action _selectObjects;
        private readonly Action _willBeginInking;
        private readonly Action _willBeginErasing;
        private readonly Action _inkChanged;
        private readonly Dictionary<int, List<InkStroke>> _strokesByPage = new Dictionary<int, List<InkStroke>>();

        private InkBrush _inkBrush;
        private bool _isEditingInk;
        private bool _pendingEraseInk;
        private InkStroke _currentStroke;

        public InkViewModel(Func<InkEditor> getInkEditor, Func<int> getPageIdx, Action selectObjects,
            Action willBeginInking, Action willBeginErasing, Action inkChanged)
        {
            _getInkEditor = getInkEditor;
            _getPageIdx = getPageIdx;
            _selectObjects = selectObjects;
            _willBeginInking = willBeginInking;
            _willBeginErasing = willBeginErasing;
            _inkChanged = inkChanged;
        }

        /// <summary>
        /// The brushes offered: a black, a red and a blue pen and a yellow highlighter.
        /// </summary>
        public IReadOnlyList<InkBrush> Brushes { get; } = new[]
        {
            new InkBrush(InkBrushType.Pen, Colors.Black, 2.0),
            new InkBrush(InkBrushType.Pen, Colors.Red, 2.0),
            new InkBrush(InkBrushType.Pen, Colors.Blue, 2.0),
            new InkBrush(InkBrushType.Highlighter, Color.FromArgb(0x80, 0xFF, 0xFF, 0x00), 12.0),
        };

        /// <summary>
        /// The document's ink layer, when the document has one.
        /// </summary>
        public InkEditor InkEditor => _getInkEditor?.Invoke();

        /// <summary>
        /// The brush new strokes are drawn with; null selects objects instead of drawing.
        /// </summary>
        public InkBrush InkBrush
        {
            get { return _inkBrush; }
            set
            {
                if (_inkBrush == value)
                {
                    return;
                }

                if (value != null)
                {
                    StopInkErasingMode();
                    _willBeginInking?.Invoke();
                }
                else
                {
                    EndInking();
                    _selectObjects?.Invoke();
                }

                _inkBrush = value;
                NotifyPropertyChanged(nameof(InkBrush));
                NotifyPropertyChanged(nameof(PendingInsertInk));
            }
        }

        /// <summary>
        /// True while the ink tools are shown; leaving it drops the brush and the eraser.
        /// </summary>
        public bool IsEditingInk
        {
            get { return _isEditingInk; }
            set
            {
                if (_isEditingInk != value)
                {
                    _isEditingInk = value;
                    if (!value)
                    {
                        StopInkErasingMode();
                        InkBrush = null;
                    }

                    NotifyPropertyChanged(nameof(IsEditingInk));
                    NotifyPropertyChanged(nameof(PendingInsertInk));
                }
            }
        }

        /// <summary>
        /// A brush is chosen: the next press of the pointer starts a stroke.
        /// </summary>
        public bool PendingInsertInk => _isEditingInk && _inkBrush != null;

        /// <summary>
        /// The eraser is chosen: moving the pressed pointer takes strokes away.
        /// </summary>
        public bool PendingEraseInk
        {
            get { return _pendingEraseInk; }
            private set
            {
                if (_pendingEraseInk != value)
                {
                    _pendingEraseInk = value;
                    NotifyPropertyChanged(nameof(PendingEraseInk));
                }
            }
        }

        /// <summary>
        /// True while a stroke is being drawn.
        /// </summary>
        public bool IsInking => _currentStroke != null;

        /// <summary>
        /// Chooses the eraser (and drops the brush).
        /// </summary>
        public void StartInkErasingMode()
        {
            if (PendingEraseInk)
            {
                return;
            }

            EndInking();
            _willBeginErasing?.Invoke();
            _inkBrush = null;
            NotifyPropertyChanged(nameof(InkBrush));
            NotifyPropertyChanged(nameof(PendingInsertInk));
            PendingEraseInk = true;
        }

        public void StopInkErasingMode()
        {
            PendingEraseInk = false;
        }

        /// <summary>
        /// Starts a stroke with the chosen brush at the point (model units of the current page).
        /// </summary>
        public void BeginInking(Point point)
        {
            if (!PendingInsertInk)
            {
                return;
            }

            EndInking();
            _currentStroke = new InkStroke(_inkBrush, _getPageIdx?.Invoke() ?? 0);
            _currentStroke.Points.Add(point);
            NotifyPropertyChanged(nameof(IsInking));
        }

        public void AddInkPoint(Point point)
        {
            _currentStroke?.Points.Add(point);
        }

        /// <summary>
        /// Ends the stroke being drawn and keeps it on its page.
        /// </summary>
        public void EndInking()
        {
            InkStroke stroke = _currentStroke;
            if (stroke == null)
            {
                return;
            }

            _currentStroke = null;
            if (stroke.Points.Count > 0)
            {
                GetStrokes(stroke.PageIdx, true).Add(stroke);
                _inkChanged?.Invoke();
            }

            NotifyPropertyChanged(nameof(IsInking));
        }

        /// <summary>
        /// Takes away the strokes of the current page that pass near the point.
        /// </summary>
        public void EraseInk(Point point)
        {
            List<InkStroke> strokes = GetStrokes(_getPageIdx?.Invoke() ?? 0, false);
            if (strokes == null)
            {
                return;
            }

            int removed = strokes.RemoveAll(stroke => stroke.Points.Any(p => (p - point).Length <= EraserRadius + stroke.Brush.Width / 2));
            if (removed > 0)
            {
                _inkChanged?.Invoke();
            }
        }

        /// <summary>
        /// The strokes of a page, the one being drawn included.
        /// </summary>
        public IReadOnlyList<InkStroke> GetPageStrokes(int pageIdx)
        {
            var result = new List<InkStroke>(GetStrokes(pageIdx, false) ?? Enumerable.Empty<InkStroke>());
            if (_currentStroke != null && _currentStroke.PageIdx == pageIdx)
            {
                result.Add(_currentStroke);
            }

            return result;
        }

        /// <summary>
        /// Drops all ink.
        /// </summary>
        public void ClearInk()
        {
            _currentStroke = null;
            _strokesByPage.Clear();
            NotifyPropertyChanged(nameof(IsInking));
        }

        /// <summary>
        /// Drops the ink of the pages from fromPage up to (not including) toPage, as when those pages
        /// are laid out again.
        /// </summary>
        public void ClearInk(int fromPage, int toPage)
        {
            foreach (int page in _strokesByPage.Keys.Where(page => page >= fromPage && page < toPage).ToList())
            {
                _strokesByPage.Remove(page);
            }
        }

        private List<InkStroke> GetStrokes(int pageIdx, bool create)
        {
            if (!_strokesByPage.TryGetValue(pageIdx, out List<InkStroke> strokes) && create)
            {
                strokes = new List<InkStroke>();
                _strokesByPage[pageIdx] = strokes;
            }

            return strokes;
        }

        /// <summary>
        /// One stroke: the brush, the page and the points in drawing order.
        /// </summary>
        public class InkStroke
        {
            public InkStroke(InkBrush brush, int pageIdx)
            {
                Brush = brush;
                PageIdx = pageIdx;
            }

            public InkBrush Brush { get; }

            public int PageIdx { get; }

            public List<Point> Points { get; } = new List<Point>();
        }
    }
}
