using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace OfficeSuite.Wpf.Controls.Rulers
{
    /// <summary>
    /// The ruler above (Orientation Horizontal) or beside (Vertical) the page. It shows the page,
    /// its margins, the scale from the start of the text, and on a horizontal ruler the paragraph
    /// indents, the tab stops and the text columns; the borders of the current table on both.
    /// Everything can be dragged: a margin or an indent sets its property (bind them two-way), a
    /// tab stop, a table border or a column edge runs its command, a click on the text area adds a
    /// tab stop and dragging a tab stop off the ruler removes it. Lengths are in twips; Zoom gives
    /// the size on screen (at 1, one inch of page is one inch of ruler) and PageOffset where the
    /// page starts, less ScrollOffset, in device-independent units.
    /// </summary>
    public class Ruler : FrameworkElement
    {
        private const double TwipsPerDip = 15;
        private const double MarkerSize = 4.5;
        private const double GrabDistance = 4;
        private const double RemoveTabDistance = 20;

        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(Ruler),
                new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register(nameof(Zoom), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PageOffsetProperty =
            DependencyProperty.Register(nameof(PageOffset), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register(nameof(ScrollOffset), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty PageLengthProperty =
            DependencyProperty.Register(nameof(PageLength), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(12240.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty StartMarginProperty =
            DependencyProperty.Register(nameof(StartMargin), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(1440.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty EndMarginProperty =
            DependencyProperty.Register(nameof(EndMargin), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(1440.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty LeftIndentProperty =
            DependencyProperty.Register(nameof(LeftIndent), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty RightIndentProperty =
            DependencyProperty.Register(nameof(RightIndent), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty FirstLineIndentProperty =
            DependencyProperty.Register(nameof(FirstLineIndent), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty ShowIndentsProperty =
            DependencyProperty.Register(nameof(ShowIndents), typeof(bool), typeof(Ruler),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty UnitLengthProperty =
            DependencyProperty.Register(nameof(UnitLength), typeof(double), typeof(Ruler),
                new FrameworkPropertyMetadata(1440.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty TabsProperty =
            DependencyProperty.Register(nameof(Tabs), typeof(IEnumerable<TabStop>), typeof(Ruler),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnCollectionPropertyChanged));

        public static readonly DependencyProperty NewTabAlignmentProperty =
            DependencyProperty.Register(nameof(NewTabAlignment), typeof(TabAlignment), typeof(Ruler),
                new FrameworkPropertyMetadata(TabAlignment.Start));

        public static readonly DependencyProperty TabStopCommandProperty =
            DependencyProperty.Register(nameof(TabStopCommand), typeof(ICommand), typeof(Ruler));

        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(nameof(Columns), typeof(IEnumerable<IPageColumnDetails>), typeof(Ruler),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnCollectionPropertyChanged));

        public static readonly DependencyProperty ColumnSettingsProperty =
            DependencyProperty.Register(nameof(ColumnSettings), typeof(IPageColumnSettings), typeof(Ruler),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty ColumnResizeCommandProperty =
            DependencyProperty.Register(nameof(ColumnResizeCommand), typeof(ICommand), typeof(Ruler));

        public static readonly DependencyProperty TableBordersProperty =
            DependencyProperty.Register(nameof(TableBorders), typeof(IEnumerable<RulerBorderInfo>), typeof(Ruler),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnCollectionPropertyChanged));

        public static readonly DependencyProperty MoveTableBorderCommandProperty =
            DependencyProperty.Register(nameof(MoveTableBorderCommand), typeof(ICommand), typeof(Ruler));

        /// <summary>
        /// What a press on the ruler has taken hold of.
        /// </summary>
        private enum DragKind
        {
            None,
            StartMargin,
            EndMargin,
            FirstLineIndent,
            HangingIndent,
            LeftIndent,
            RightIndent,
            Tab,
            TableBorder,
            ColumnEnd,
            ColumnStart,
            TextArea,
        }

        private DragKind _dragKind;
        private int _dragIndex;
        private Point _dragStart;
        private double _dragDeltaTw;
        private bool _dragOff;

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// The zoom of the view; 1 is actual size.
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        /// <summary>
        /// Where the page starts on the ruler, in device-independent units.
        /// </summary>
        public double PageOffset
        {
            get { return (double)GetValue(PageOffsetProperty); }
            set { SetValue(PageOffsetProperty, value); }
        }

        /// <summary>
        /// How far the view is scrolled along the ruler, in device-independent units; the page
        /// starts that much before PageOffset.
        /// </summary>
        public double ScrollOffset
        {
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        /// <summary>
        /// Width (or, on a vertical ruler, height) of the page.
        /// </summary>
        public double PageLength
        {
            get { return (double)GetValue(PageLengthProperty); }
            set { SetValue(PageLengthProperty, value); }
        }

        /// <summary>
        /// The left (or top) margin: where the text starts.
        /// </summary>
        public double StartMargin
        {
            get { return (double)GetValue(StartMarginProperty); }
            set { SetValue(StartMarginProperty, value); }
        }

        /// <summary>
        /// The right (or bottom) margin.
        /// </summary>
        public double EndMargin
        {
            get { return (double)GetValue(EndMarginProperty); }
            set { SetValue(EndMarginProperty, value); }
        }

        /// <summary>
        /// Indent of the paragraph from the start of the text.
        /// </summary>
        public double LeftIndent
        {
            get { return (double)GetValue(LeftIndentProperty); }
            set { SetValue(LeftIndentProperty, value); }
        }

        /// <summary>
        /// Indent of the paragraph from the end of the text.
        /// </summary>
        public double RightIndent
        {
            get { return (double)GetValue(RightIndentProperty); }
            set { SetValue(RightIndentProperty, value); }
        }

        /// <summary>
        /// Indent of the first line from LeftIndent; negative for a hanging indent.
        /// </summary>
        public double FirstLineIndent
        {
            get { return (double)GetValue(FirstLineIndentProperty); }
            set { SetValue(FirstLineIndentProperty, value); }
        }

        /// <summary>
        /// False hides the indent markers, for example while no paragraph can be edited.
        /// </summary>
        public bool ShowIndents
        {
            get { return (bool)GetValue(ShowIndentsProperty); }
            set { SetValue(ShowIndentsProperty, value); }
        }

        /// <summary>
        /// The unit the scale counts in: 1440 for inches, 567 for centimetres.
        /// </summary>
        public double UnitLength
        {
            get { return (double)GetValue(UnitLengthProperty); }
            set { SetValue(UnitLengthProperty, value); }
        }

        /// <summary>
        /// The tab stops of the paragraph, from the start of the text; cleared stops are not shown.
        /// </summary>
        public IEnumerable<TabStop> Tabs
        {
            get { return (IEnumerable<TabStop>)GetValue(TabsProperty); }
            set { SetValue(TabsProperty, value); }
        }

        /// <summary>
        /// The alignment of the stop that a click on the ruler sets.
        /// </summary>
        public TabAlignment NewTabAlignment
        {
            get { return (TabAlignment)GetValue(NewTabAlignmentProperty); }
            set { SetValue(NewTabAlignmentProperty, value); }
        }

        /// <summary>
        /// Runs with an <see cref="AddTabStopCommandArgs"/>, <see cref="MoveTabStopCommandArgs"/>
        /// or <see cref="DeleteTabStopCommandArgs"/>.
        /// </summary>
        public ICommand TabStopCommand
        {
            get { return (ICommand)GetValue(TabStopCommandProperty); }
            set { SetValue(TabStopCommandProperty, value); }
        }

        /// <summary>
        /// The text columns of the section; with more than one, the gaps between them are shown
        /// and their edges can be dragged.
        /// </summary>
        public IEnumerable<IPageColumnDetails> Columns
        {
            get { return (IEnumerable<IPageColumnDetails>)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// The column settings of the section at the cursor.
        /// </summary>
        public IPageColumnSettings ColumnSettings
        {
            get { return (IPageColumnSettings)GetValue(ColumnSettingsProperty); }
            set { SetValue(ColumnSettingsProperty, value); }
        }

        /// <summary>
        /// Runs after a column edge has been dragged and the columns' widths and gaps changed.
        /// </summary>
        public ICommand ColumnResizeCommand
        {
            get { return (ICommand)GetValue(ColumnResizeCommandProperty); }
            set { SetValue(ColumnResizeCommandProperty, value); }
        }

        /// <summary>
        /// The borders of the current table: its column borders on a horizontal ruler, its row
        /// borders on a vertical one.
        /// </summary>
        public IEnumerable<RulerBorderInfo> TableBorders
        {
            get { return (IEnumerable<RulerBorderInfo>)GetValue(TableBordersProperty); }
            set { SetValue(TableBordersProperty, value); }
        }

        /// <summary>
        /// Runs with a <see cref="TableResizeBorderArg"/> after a table border has been dragged.
        /// </summary>
        public ICommand MoveTableBorderCommand
        {
            get { return (ICommand)GetValue(MoveTableBorderCommandProperty); }
            set { SetValue(MoveTableBorderCommandProperty, value); }
        }

        private bool IsHorizontal => Orientation == Orientation.Horizontal;

        /// <summary>
        /// Device-independent units per twip.
        /// </summary>
        private double Scale => Math.Max(Zoom, 0.01) / TwipsPerDip;

        private double Length => IsHorizontal ? ActualWidth : ActualHeight;

        private double Thickness => IsHorizontal ? ActualHeight : ActualWidth;

        private double TextStartTw => StartMargin;

        private double TextEndTw => PageLength - EndMargin;

        private List<TabStop> ShownTabs => Tabs?.Where(tab => !tab.Cleared).ToList() ?? new List<TabStop>();

        private List<IPageColumnDetails> ColumnList => Columns?.ToList() ?? new List<IPageColumnDetails>();

        private List<RulerBorderInfo> BorderList => TableBorders?.ToList() ?? new List<RulerBorderInfo>();

        protected override Size MeasureOverride(Size availableSize)
        {
            return IsHorizontal ? new Size(0, 18) : new Size(18, 0);
        }

        protected override void OnRender(DrawingContext dc)
        {
            double length = Length;
            double thickness = Thickness;
            if (length <= 0 || thickness <= 0)
            {
                return;
            }

            var marginBrush = new SolidColorBrush(Color.FromRgb(0xC8, 0xC8, 0xC8));
            var tickPen = new Pen(Brushes.DimGray, 1);
            var markerPen = new Pen(Brushes.DimGray, 1);

            dc.DrawRectangle(new SolidColorBrush(Color.FromRgb(0xE8, 0xE8, 0xE8)), null, Box(0, length, 0, thickness));

            // The page: grey margins, white text area (columns gaps grey again).
            double pageStart = ToView(0);
            double pageEnd = ToView(PageLength);
            double inset = thickness * 0.15;
            dc.DrawRectangle(marginBrush, null, Box(pageStart, pageEnd, inset, thickness - inset));
            dc.DrawRectangle(Brushes.White, null, Box(ToView(TextStartTw + DragShift(DragKind.StartMargin)), ToView(TextEndTw + DragShift(DragKind.EndMargin)), inset, thickness - inset));
            if (IsHorizontal)
            {
                foreach (var gap in ColumnGaps())
                {
                    dc.DrawRectangle(marginBrush, null, Box(ToView(gap.Item1), ToView(gap.Item2), inset, thickness - inset));
                }
            }

            DrawScale(dc, tickPen, thickness);

            foreach (var border in BorderList.Select((border, index) => new { border, index }))
            {
                double at = (IsHorizontal ? border.border.X : border.border.Y) + (_dragKind == DragKind.TableBorder && _dragIndex == border.index ? _dragDeltaTw : 0);
                double x = ToView(at);
                dc.DrawRectangle(Brushes.Gray, markerPen, Box(x - 3, x + 3, inset, thickness - inset));
            }

            if (IsHorizontal && ShowIndents)
            {
                DrawIndents(dc, markerPen, thickness);
            }

            if (IsHorizontal)
            {
                List<TabStop> tabs = ShownTabs;
                for (int i = 0; i < tabs.Count; i++)
                {
                    double position = tabs[i].PositionTw + (_dragKind == DragKind.Tab && _dragIndex == i ? _dragDeltaTw : 0);
                    if (_dragKind == DragKind.Tab && _dragIndex == i && _dragOff)
                    {
                        continue;
                    }
                    DrawTab(dc, tabs[i].Alignment, ToView(TextStartTw + position), thickness);
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (!IsEnabled)
            {
                return;
            }

            _dragStart = e.GetPosition(this);
            _dragDeltaTw = 0;
            _dragOff = false;
            _dragKind = HitTest(Along(_dragStart), Across(_dragStart), out _dragIndex);
            if (_dragKind != DragKind.None)
            {
                CaptureMouse();
                e.Handled = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Point point = e.GetPosition(this);
            if (_dragKind == DragKind.None || !IsMouseCaptured)
            {
                // A sizing cursor over whatever can be dragged.
                DragKind kind = HitTest(Along(point), Across(point), out _);
                Cursor = kind == DragKind.None || kind == DragKind.TextArea ? null : (IsHorizontal ? Cursors.SizeWE : Cursors.SizeNS);
                return;
            }

            _dragDeltaTw = Math.Round((Along(point) - Along(_dragStart)) / Scale);
            double across = Across(point);
            _dragOff = _dragKind == DragKind.Tab && (across < -RemoveTabDistance || across > Thickness + RemoveTabDistance);
            InvalidateVisual();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_dragKind == DragKind.None)
            {
                return;
            }

            DragKind kind = _dragKind;
            int index = _dragIndex;
            double delta = _dragDeltaTw;
            bool off = _dragOff;
            _dragKind = DragKind.None;
            _dragDeltaTw = 0;
            ReleaseMouseCapture();
            e.Handled = true;

            Commit(kind, index, delta, off);
            InvalidateVisual();
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            if (_dragKind != DragKind.None)
            {
                // The drag was taken away (Escape, another window): nothing changes.
                _dragKind = DragKind.None;
                _dragDeltaTw = 0;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Redraws the ruler when a list it shows changes in place (a tab stop removed, the
        /// columns rebuilt).
        /// </summary>
        private static void OnCollectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ruler = (Ruler)d;
            if (e.OldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= ruler.Collection_CollectionChanged;
            }
            if (e.NewValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += ruler.Collection_CollectionChanged;
            }
        }

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Applies a finished drag or click.
        /// </summary>
        private void Commit(DragKind kind, int index, double delta, bool off)
        {
            switch (kind)
            {
                case DragKind.StartMargin:
                    if (delta != 0)
                    {
                        SetCurrentValue(StartMarginProperty, Clamp(StartMargin + delta, 0, PageLength - EndMargin - 1));
                    }
                    break;
                case DragKind.EndMargin:
                    if (delta != 0)
                    {
                        SetCurrentValue(EndMarginProperty, Clamp(EndMargin - delta, 0, PageLength - StartMargin - 1));
                    }
                    break;
                case DragKind.FirstLineIndent:
                    if (delta != 0)
                    {
                        SetCurrentValue(FirstLineIndentProperty, ClampIndentPosition(LeftIndent + FirstLineIndent + delta) - LeftIndent);
                    }
                    break;
                case DragKind.HangingIndent:
                    if (delta != 0)
                    {
                        // The hanging marker moves the other lines and leaves the first line where
                        // it is.
                        double firstLine = LeftIndent + FirstLineIndent;
                        double left = ClampIndentPosition(LeftIndent + delta);
                        SetCurrentValue(LeftIndentProperty, left);
                        SetCurrentValue(FirstLineIndentProperty, firstLine - left);
                    }
                    break;
                case DragKind.LeftIndent:
                    if (delta != 0)
                    {
                        // The box under the markers moves both, keeping the first line's offset.
                        SetCurrentValue(LeftIndentProperty, ClampIndentPosition(LeftIndent + delta));
                    }
                    break;
                case DragKind.RightIndent:
                    if (delta != 0)
                    {
                        SetCurrentValue(RightIndentProperty, Clamp(RightIndent - delta, -EndMargin, TextEndTw - TextStartTw));
                    }
                    break;
                case DragKind.Tab:
                    if (off)
                    {
                        TabStop tab = ShownTabs[index];
                        Execute(TabStopCommand, new DeleteTabStopCommandArgs(tab.PositionTw));
                    }
                    else if (delta != 0)
                    {
                        TabStop tab = ShownTabs[index];
                        int listIndex = Tabs.ToList().IndexOf(tab);
                        Execute(TabStopCommand, new MoveTabStopCommandArgs(listIndex, Math.Max(delta, -tab.PositionTw)));
                    }
                    break;
                case DragKind.TableBorder:
                    if (delta != 0)
                    {
                        Execute(MoveTableBorderCommand, new TableResizeBorderArg(IsHorizontal, index, delta));
                    }
                    break;
                case DragKind.ColumnEnd:
                case DragKind.ColumnStart:
                    if (delta != 0)
                    {
                        ResizeColumns(kind, index, (int)delta);
                    }
                    break;
                case DragKind.TextArea:
                    // A click (not a drag) sets a tab stop.
                    if (IsHorizontal && Math.Abs(delta) * Scale < 2)
                    {
                        double position = Math.Round(FromView(Along(_dragStart)) - TextStartTw);
                        if (position >= 0 && position <= TextEndTw - TextStartTw)
                        {
                            Execute(TabStopCommand, new AddTabStopCommandArgs(position, NewTabAlignment));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Moves the edge of gap index: the end of column index (ColumnEnd) or the start of column
        /// index + 1 (ColumnStart). The gap takes what the column gives. With equal widths every gap
        /// changes alike, which only the first column's gap carries.
        /// </summary>
        private void ResizeColumns(DragKind kind, int index, int delta)
        {
            List<IPageColumnDetails> columns = ColumnList;
            if (index < 0 || index + 1 >= columns.Count)
            {
                return;
            }

            if (ColumnSettings?.EqualColumnWidth == true)
            {
                int space = columns[0].ColumnSpace + (kind == DragKind.ColumnEnd ? -2 * delta : 2 * delta);
                columns[0].ColumnSpace = Math.Max(0, space);
            }
            else if (kind == DragKind.ColumnEnd)
            {
                int change = Math.Min(Math.Max(delta, -columns[index].ColumnWidth), columns[index].ColumnSpace);
                columns[index].ColumnWidth += change;
                columns[index].ColumnSpace -= change;
            }
            else
            {
                int change = Math.Min(Math.Max(delta, -columns[index].ColumnSpace), columns[index + 1].ColumnWidth);
                columns[index].ColumnSpace += change;
                columns[index + 1].ColumnWidth -= change;
            }

            Execute(ColumnResizeCommand, null);
        }

        /// <summary>
        /// What lies at a point: markers first (tab stops, indents, table borders, column edges),
        /// then the margin edges, then the text area. index is the marker's index in its list.
        /// </summary>
        private DragKind HitTest(double along, double across, out int index)
        {
            index = -1;
            double thickness = Thickness;

            if (IsHorizontal)
            {
                List<TabStop> tabs = ShownTabs;
                for (int i = 0; i < tabs.Count; i++)
                {
                    if (Math.Abs(ToView(TextStartTw + tabs[i].PositionTw) - along) <= GrabDistance && across >= thickness / 2)
                    {
                        index = i;
                        return DragKind.Tab;
                    }
                }

                if (ShowIndents)
                {
                    double firstLine = ToView(TextStartTw + LeftIndent + FirstLineIndent);
                    double left = ToView(TextStartTw + LeftIndent);
                    double right = ToView(TextEndTw - RightIndent);
                    // The band across the middle is left free, so that a margin under the
                    // markers can still be taken.
                    if (Math.Abs(along - firstLine) <= MarkerSize && across <= thickness * 0.45)
                    {
                        return DragKind.FirstLineIndent;
                    }
                    if (Math.Abs(along - left) <= MarkerSize && across >= thickness * 0.55)
                    {
                        return across > thickness * 0.75 ? DragKind.LeftIndent : DragKind.HangingIndent;
                    }
                    if (Math.Abs(along - right) <= MarkerSize && across >= thickness * 0.55)
                    {
                        return DragKind.RightIndent;
                    }
                }
            }

            List<RulerBorderInfo> borders = BorderList;
            for (int i = 0; i < borders.Count; i++)
            {
                if (Math.Abs(ToView(IsHorizontal ? borders[i].X : borders[i].Y) - along) <= GrabDistance)
                {
                    index = i;
                    return DragKind.TableBorder;
                }
            }

            if (IsHorizontal)
            {
                int gapIndex = 0;
                foreach (var gap in ColumnGaps())
                {
                    if (Math.Abs(ToView(gap.Item1) - along) <= GrabDistance)
                    {
                        index = gapIndex;
                        return DragKind.ColumnEnd;
                    }
                    if (Math.Abs(ToView(gap.Item2) - along) <= GrabDistance)
                    {
                        index = gapIndex;
                        return DragKind.ColumnStart;
                    }
                    gapIndex++;
                }
            }

            if (Math.Abs(ToView(TextStartTw) - along) <= GrabDistance)
            {
                return DragKind.StartMargin;
            }
            if (Math.Abs(ToView(TextEndTw) - along) <= GrabDistance)
            {
                return DragKind.EndMargin;
            }
            if (along > ToView(TextStartTw) && along < ToView(TextEndTw))
            {
                return DragKind.TextArea;
            }
            return DragKind.None;
        }

        /// <summary>
        /// The gaps between the text columns, as (start, end) in twips from the page start.
        /// </summary>
        private IEnumerable<Tuple<double, double>> ColumnGaps()
        {
            List<IPageColumnDetails> columns = ColumnList;
            double at = TextStartTw;
            for (int i = 0; i + 1 < columns.Count; i++)
            {
                double end = at + columns[i].ColumnWidth;
                double next = end + columns[i].ColumnSpace;
                yield return Tuple.Create(end + DragShiftAt(DragKind.ColumnEnd, i), next + DragShiftAt(DragKind.ColumnStart, i));
                at = next;
            }
        }

        /// <summary>
        /// The numbered scale: a number at each unit counted from the start of the text, long ticks
        /// at half units and short ones between.
        /// </summary>
        private void DrawScale(DrawingContext dc, Pen pen, double thickness)
        {
            double unit = UnitLength > 0 ? UnitLength : 1440;
            int parts = unit >= 1000 ? 8 : 2;
            double step = unit / parts;
            if (step * Scale < 3)
            {
                // Too dense to read: whole units only.
                step = unit;
                parts = 1;
            }

            double origin = TextStartTw;
            int first = (int)Math.Floor(-origin / step);
            int last = (int)Math.Ceiling((PageLength - origin) / step);
            var typeface = new Typeface(SystemFonts.MessageFontFamily.Source);
            double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;

            for (int i = first; i <= last; i++)
            {
                double position = ToView(origin + i * step);
                if (i % parts == 0)
                {
                    if (i == 0)
                    {
                        continue;
                    }
                    var text = new FormattedText(Math.Abs(i / parts).ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, typeface, 9, Brushes.DimGray, pixelsPerDip);
                    Point at = IsHorizontal
                        ? new Point(position - text.Width / 2, (thickness - text.Height) / 2)
                        : new Point((thickness - text.Width) / 2, position - text.Height / 2);
                    dc.DrawText(text, at);
                }
                else
                {
                    double tick = (parts >= 2 && i % (parts / 2) == 0) ? thickness * 0.3 : thickness * 0.15;
                    dc.DrawLine(pen, Spot(position, (thickness - tick) / 2), Spot(position, (thickness + tick) / 2));
                }
            }
        }

        /// <summary>
        /// The first-line marker (a triangle pointing down at the top), the hanging marker (a
        /// triangle pointing up) over the left-indent box, and the right-indent triangle.
        /// </summary>
        private void DrawIndents(DrawingContext dc, Pen pen, double thickness)
        {
            double leftShift = DragShift(DragKind.LeftIndent) + DragShift(DragKind.HangingIndent);
            double firstLine = ToView(TextStartTw + LeftIndent + FirstLineIndent + DragShift(DragKind.FirstLineIndent) + DragShift(DragKind.LeftIndent));
            double left = ToView(TextStartTw + LeftIndent + leftShift);
            double right = ToView(TextEndTw - RightIndent + DragShift(DragKind.RightIndent));
            double middle = thickness / 2;

            dc.DrawGeometry(Brushes.WhiteSmoke, pen, Triangle(firstLine, middle - 1, 0));
            dc.DrawGeometry(Brushes.WhiteSmoke, pen, Triangle(left, middle + 1, thickness * 0.75));
            dc.DrawRectangle(Brushes.WhiteSmoke, pen, new Rect(left - MarkerSize, thickness * 0.75, 2 * MarkerSize, thickness * 0.25 - 1));
            dc.DrawGeometry(Brushes.WhiteSmoke, pen, Triangle(right, middle + 1, thickness - 1));
        }

        /// <summary>
        /// A tab stop's mark: an L for start and end, an inverted T for center, with a dot for
        /// decimal, and a bar.
        /// </summary>
        private void DrawTab(DrawingContext dc, TabAlignment alignment, double x, double thickness)
        {
            var pen = new Pen(Brushes.Black, 1.5);
            double bottom = thickness - 2;
            double top = thickness * 0.55;
            const double arm = 4;

            dc.DrawLine(pen, new Point(x, top), new Point(x, bottom));
            switch (alignment)
            {
                case TabAlignment.Start:
                    dc.DrawLine(pen, new Point(x, bottom), new Point(x + arm, bottom));
                    break;
                case TabAlignment.End:
                    dc.DrawLine(pen, new Point(x - arm, bottom), new Point(x, bottom));
                    break;
                case TabAlignment.Center:
                    dc.DrawLine(pen, new Point(x - arm, bottom), new Point(x + arm, bottom));
                    break;
                case TabAlignment.Decimal:
                    dc.DrawLine(pen, new Point(x - arm, bottom), new Point(x + arm, bottom));
                    dc.DrawEllipse(Brushes.Black, null, new Point(x + 2.5, top + 2), 1, 1);
                    break;
                case TabAlignment.Bar:
                    break;
            }
        }

        private double DragShift(DragKind kind)
        {
            return _dragKind == kind ? _dragDeltaTw : 0;
        }

        private double DragShiftAt(DragKind kind, int index)
        {
            return _dragKind == kind && _dragIndex == index ? _dragDeltaTw : 0;
        }

        /// <summary>
        /// Keeps an indent (from the start of the text) between the page start and the right
        /// indent.
        /// </summary>
        private double ClampIndentPosition(double indent)
        {
            return Clamp(indent, -StartMargin, TextEndTw - TextStartTw - RightIndent - 1);
        }

        private static double Clamp(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        private static void Execute(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        /// <summary>
        /// Ruler coordinate of a page position in twips.
        /// </summary>
        private double ToView(double twips)
        {
            return PageOffset - ScrollOffset + twips * Scale;
        }

        private double FromView(double along)
        {
            return (along - PageOffset + ScrollOffset) / Scale;
        }

        private double Along(Point point)
        {
            return IsHorizontal ? point.X : point.Y;
        }

        private double Across(Point point)
        {
            return IsHorizontal ? point.Y : point.X;
        }

        private Point Spot(double along, double across)
        {
            return IsHorizontal ? new Point(along, across) : new Point(across, along);
        }

        private Rect Box(double alongFrom, double alongTo, double acrossFrom, double acrossTo)
        {
            return new Rect(Spot(alongFrom, acrossFrom), Spot(Math.Max(alongFrom, alongTo), Math.Max(acrossFrom, acrossTo)));
        }

        /// <summary>
        /// A triangle with its point at (x, tip) and its base at baseY, so that it points up when
        /// tip is above baseY; horizontal rulers only.
        /// </summary>
        private static Geometry Triangle(double x, double tip, double baseY)
        {
            var geometry = new StreamGeometry();
            using (StreamGeometryContext context = geometry.Open())
            {
                context.BeginFigure(new Point(x, tip), true, true);
                context.LineTo(new Point(x + MarkerSize, baseY), true, false);
                context.LineTo(new Point(x - MarkerSize, baseY), true, false);
            }
            geometry.Freeze();
            return geometry;
        }
    }
}
