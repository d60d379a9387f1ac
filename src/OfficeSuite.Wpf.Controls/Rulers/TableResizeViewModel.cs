using System;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using Prism.Mvvm;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// A border being dragged to resize: a table border, or the edge of a header or footer. The
    /// view shows a line at the border and binds its drag offsets to HorizontalChange and
    /// VerticalChange, kept between MinPoint and MaxPoint; when the drag ends it runs
    /// CompleteTableResizeCommand, which hands this model to the action given at construction.
    /// Positions and sizes are in device-independent units.
    /// </summary>
    public class TableResizeViewModel : BindableBase
    {
        /// <summary>
        /// Thickness of the line that the view shows across the border.
        /// </summary>
        private const double LineThickness = 4;

        private readonly Action<TableResizeViewModel> _commitAction;
        private ICommand _completeTableResizeCommand;

        private bool _visible;
        private bool _horizontal;
        private double _horizontalChange;
        private double _verticalChange;
        private double _topOffset = double.NaN;
        private double _bottomOffset = double.NaN;
        private Size _viewPortSize;
        private double _minMove;
        private double _maxMove;
        private object _tag;
        private Point _scrollOffset;
        private Point _selectedBorderPosition;

        public TableResizeViewModel(Action<TableResizeViewModel> commitAction)
        {
            _commitAction = commitAction;
        }

        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        /// <summary>
        /// True for a horizontal border (between rows, or a header or footer edge), which moves up
        /// and down; false for a vertical border, which moves sideways.
        /// </summary>
        public bool Horizontal
        {
            get { return _horizontal; }
            set
            {
                if (SetProperty(ref _horizontal, value))
                {
                    RaisePropertiesChanged(nameof(MinPoint), nameof(MaxPoint), nameof(Left), nameof(Top), nameof(Width), nameof(Height));
                }
            }
        }

        /// <summary>
        /// Sideways offset of the drag so far.
        /// </summary>
        public double HorizontalChange
        {
            get { return _horizontalChange; }
            set { SetProperty(ref _horizontalChange, value); }
        }

        /// <summary>
        /// Up or down offset of the drag so far; positive downwards.
        /// </summary>
        public double VerticalChange
        {
            get { return _verticalChange; }
            set { SetProperty(ref _verticalChange, value); }
        }

        /// <summary>
        /// For a header edge: its distance from the top of the page; NaN otherwise.
        /// </summary>
        public double TopOffset
        {
            get { return _topOffset; }
            set
            {
                if (SetProperty(ref _topOffset, value))
                {
                    RaisePropertiesChanged(nameof(Top));
                }
            }
        }

        /// <summary>
        /// For a footer edge: its distance from the bottom of the page; NaN otherwise.
        /// </summary>
        public double BottomOffset
        {
            get { return _bottomOffset; }
            set { SetProperty(ref _bottomOffset, value); }
        }

        /// <summary>
        /// The area the line runs across: a horizontal line is as wide as it, a vertical one as
        /// high.
        /// </summary>
        public Size ViewPortSize
        {
            get { return _viewPortSize; }
            set
            {
                if (SetProperty(ref _viewPortSize, value))
                {
                    RaisePropertiesChanged(nameof(Width), nameof(Height));
                }
            }
        }

        /// <summary>
        /// How far the border may move up or to the left; -1 for no limit.
        /// </summary>
        public double MinMove
        {
            get { return _minMove; }
            set
            {
                if (SetProperty(ref _minMove, value))
                {
                    RaisePropertiesChanged(nameof(MinPoint));
                }
            }
        }

        /// <summary>
        /// How far the border may move down or to the right; -1 for no limit.
        /// </summary>
        public double MaxMove
        {
            get { return _maxMove; }
            set
            {
                if (SetProperty(ref _maxMove, value))
                {
                    RaisePropertiesChanged(nameof(MaxPoint));
                }
            }
        }

        /// <summary>
        /// What the border belongs to, for the commit action (a header or footer, or nothing for a
        /// table border).
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { SetProperty(ref _tag, value); }
        }

        /// <summary>
        /// The scroll position of the view, taken off SelectedBorderPosition to place the line.
        /// </summary>
        public Point ScrollOffset
        {
            get { return _scrollOffset; }
            set
            {
                if (SetProperty(ref _scrollOffset, value))
                {
                    RaisePropertiesChanged(nameof(Left), nameof(Top));
                }
            }
        }

        /// <summary>
        /// Where the border is in the whole view.
        /// </summary>
        public Point SelectedBorderPosition
        {
            get { return _selectedBorderPosition; }
            set
            {
                if (SetProperty(ref _selectedBorderPosition, value))
                {
                    RaisePropertiesChanged(nameof(Left), nameof(Top));
                }
            }
        }

        /// <summary>
        /// The smallest drag offsets: the border moves at most MinMove up (or left).
        /// </summary>
        public Point MinPoint
        {
            get
            {
                double min = MinMove < 0 ? double.NegativeInfinity : -MinMove;
                return Horizontal ? new Point(0, min) : new Point(min, 0);
            }
        }

        /// <summary>
        /// The largest drag offsets: the border moves at most MaxMove down (or right).
        /// </summary>
        public Point MaxPoint
        {
            get
            {
                double max = MaxMove < 0 ? double.PositiveInfinity : MaxMove;
                return Horizontal ? new Point(0, max) : new Point(max, 0);
            }
        }

        /// <summary>
        /// Left edge of the line in the view.
        /// </summary>
        public double Left => Horizontal ? 0 : SelectedBorderPosition.X - ScrollOffset.X - LineThickness / 2;

        /// <summary>
        /// Top edge of the line in the view: a header edge stands at TopOffset.
        /// </summary>
        public double Top
        {
            get
            {
                if (!Horizontal)
                {
                    return 0;
                }
                if (!double.IsNaN(TopOffset))
                {
                    return TopOffset;
                }
                return SelectedBorderPosition.Y - ScrollOffset.Y - LineThickness / 2;
            }
        }

        public double Width => Horizontal ? ViewPortSize.Width : LineThickness;

        public double Height => Horizontal ? LineThickness : ViewPortSize.Height;

        /// <summary>
        /// Run by the view when the drag ends: hands this model, with its drag offsets, to the
        /// commit action.
        /// </summary>
        public ICommand CompleteTableResizeCommand => _completeTableResizeCommand ?? (_completeTableResizeCommand = new DelegateCommand(() => _commitAction?.Invoke(this)));

        private void RaisePropertiesChanged(params string[] propertyNames)
        {
            foreach (string name in propertyNames)
            {
                RaisePropertyChanged(name);
            }
        }
    }
}
