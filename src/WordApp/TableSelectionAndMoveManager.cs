/*
 * Builds and drives the selection and move overlay for one table, or for the part of it in one
 * layout rectangle, from a TableSelectionInfo. The constructor converts every twips area to IP
 * coordinates and creates the segment view models, which then call back here. Begin* records an
 * anchor index and type, selects the matching text range through the editor view, and subscribes
 * to the presentation's SelectionChanged. IsChangingSelection is raised around every selection
 * this class makes, so only outside changes reset the anchor type. Move and resize requests are
 * turned into pixel or twips deltas and passed to the model. Equality compares the rectangle index
 * and the table range, level and start flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using quarefen.wordbe;
using quarefen;
using quarefen.MeasureTypes;
using WordApp;
using WordApp.Utils;
using WordApp.WebView;
using static WordApp.WordBasePresenterViewModel;
using static System.MathExtensions;
using MiraLor;
using MiraLor.Utils;
using MiraLor.Utils.Analytics;
using WordApp.Utils.Analytics;

namespace WordApp
{
    class WordTableSelectionAndMoveDelegate : ITableSelectionAndMoveDelegate, IEquatable<WordTableSelectionAndMoveDelegate>
    {
        #region Properties

        /// <summary>
        /// True while this class is changing the editor selection itself, so
        /// Presentation_SelectionChanged can tell its own changes from the user's.
        /// </summary>
        private bool IsChangingSelection;
        public List<TableCellSelectionSegmentViewModel> CellSelectionRectangles { get; set; }
        public List<TableRowSelectionSegmentViewModel> RowSelectionRectangles { get; set; }
        public List<TableColumnSelectionSegmentViewModel> ColumnSelectionRectangles { get; set; }
        public TableSelectionSegmentViewModel TableSelectRectangle { get; set; }
        public TableSelectAndMoveSegmentViewModel TableSelectAndMoveRectangle { get; set; }
        public TableSelectAndResizeSegmentViewModel TableSelectAndResizeRectangle { get; set; }
        public TableRectViewModel TableRectangle { get; set; }

        /// <summary>
        /// A copy of the info passed to the constructor, taken there.
        /// </summary>
        public TableSelectionInfo TableInfo { get; set; }
        private PixelsTwipsAndIPs Converter => Presentation.PixelsAndIPs;

        WordBasePresenterViewModel Presentation { get; set; }
        public readonly int TableId;

        /// <summary>
        /// Index of the segment where the current selection started; Extend* and End* measure from
        /// it.
        /// </summary>
        private int BeginSelectionIndex { get; set; }
        public ITableSelectionAndMoveDelegate.ElementType BeginSelectionType { get; set; }
        /// <summary>
        /// The setter stores the pair in ascending order, so (9, 3) is kept as (3, 9).
        /// ExtendSelection relies on start &lt;= end when it picks the anchor.
        /// </summary>
        private (int start, int end) SelectedTableRange
        {
            get { return _selectedTableRange; }
            set
            {
                if (value.start > value.end)
                    _selectedTableRange = (value.end, value.start);
                else
                    _selectedTableRange = (value.start, value.end);
            }
        }

        #endregion

        #region Selection and Move event handlers
        (int start, int end) _selectedTableRange = (0, 0);

        /// <summary>
        /// The values 2 and 5 go to goTo as the start and end cursor arguments and swap when the
        /// range runs backwards. ExtendSelection pairs the same values with the range's start and
        /// end.
        /// </summary>
        void SelectTextRange(int start, int end)
        {
            var editorView = Presentation.Model.getEditorView();
            var left = 2;
            var right = 5;
            if (start > end)
            {
                (right, left) = (left, right);
            }
            // The flag is set around goTo so that the SelectionChanged it raises does not reset
            // BeginSelectionType.
            IsChangingSelection = true;
            editorView.goTo(start, end, left, right);
            IsChangingSelection = false;
            SelectedTableRange = (start, end);
        }

        void SelectTextRange(TDTextRange range)
        {
            SelectTextRange(range.getStartPosition(), range.getEndPosition());
        }

        /// <summary>
        /// A forward range runs from the start of segment 'from' to the end of segment 'to'. A
        /// backward one, such as rows 3 to 1, runs from the end of row 3 to the start of row 1.
        /// SelectTextRange then gets start &gt; end and swaps its cursor arguments.
        /// </summary>
        void SelectElements(TableSelectionSegments segments, int from, int to)
        {
            var start = segments[@from].selectionRange.getStartPosition();
            var end = segments[to].selectionRange.getEndPosition();

            if (to < @from)
            {
                start = segments[@from].selectionRange.getEndPosition();
                end = segments[to].selectionRange.getStartPosition();
            }

            SelectTextRange(start, end);
        }

        void SelectElements(TableCellSelectionSegments segments, int from, int to)
        {
            var start = segments[@from].selectionRange.getStartPosition();
            var end = segments[to].selectionRange.getEndPosition();

            if (to < @from)
            {
                start = segments[@from].selectionRange.getEndPosition();
                end = segments[to].selectionRange.getStartPosition();
            }

            SelectTextRange(start, end);
        }

        /// <summary>
        /// Registering after the selection is made means the first SelectionChanged from goTo,
        /// already muted by IsChangingSelection, does not reach the listener.
        /// </summary>
        void BeginSelection(int startIndex, ITableSelectionAndMoveDelegate.ElementType type, TDTextRange range)
        {
            BeginSelectionIndex = startIndex;
            BeginSelectionType = type;
            SelectTextRange(range);
            RegisterSelectionChangedListener();
        }

        public void BeginCellSelection(int start)
        {
            BeginSelection(start, ITableSelectionAndMoveDelegate.ElementType.Cell, TableInfo.cells[start].selectionRange);
        }

        public void ExtendCellSelection(int to)
        {
            SelectElements(TableInfo.cells, BeginSelectionIndex, to);
        }

        /// <summary>
        /// Ending a gesture does the same work as the last extension; nothing more happens at
        /// release.
        /// </summary>
        public void EndCellSelection(int end)
        {
            ExtendCellSelection(end);
        }

        public void BeginRowSelection(int start)
        {
            BeginSelection(start, ITableSelectionAndMoveDelegate.ElementType.Row, TableInfo.rows[start].selectionRange);
        }

        public void ExtendRowSelection(int to)
        {
            SelectElements(TableInfo.rows, BeginSelectionIndex, to);
        }

        public void EndRowSelection(int end)
        {
            ExtendRowSelection(end);
        }

        public void BeginColumnSelection(int start)
        {
            BeginSelection(start, ITableSelectionAndMoveDelegate.ElementType.Column, TableInfo.columns[start].selectionRange);
        }

        public void ExtendColumnSelection(int to)
        {
            SelectElements(TableInfo.columns, BeginSelectionIndex, to);
        }

        public void EndColumnSelection(int end)
        {
            ExtendColumnSelection(end);
        }

        public void SelectTable()
        {
            // Anchor index 0 with type Table sends later drags through the view-point path in
            // ExtendSelection.
            BeginSelection(0, ITableSelectionAndMoveDelegate.ElementType.Table, TableInfo.tableRange);
        }

        public void ExtendSelection(Point pt)
        {
            // Incoming points are in overlay IP coordinates; the model works in view pixels.
            pt = TranslateToViewPoint(pt);
            IsChangingSelection = true;
            var editorView = Presentation.Model.getEditorView();

            // Cell, column and None selections keep an explicit anchor. Row and Table selections
            // let the model extend from its own cursor to the point.
            if (BeginSelectionType != ITableSelectionAndMoveDelegate.ElementType.Row && BeginSelectionType != ITableSelectionAndMoveDelegate.ElementType.Table)
            {
                var desiredCursor = Presentation.Model.getCursorFromViewPoint(WordBeUtils.AsWBEPoint(pt));
                var pos = desiredCursor.getTextPos();

                Cursor other;
                // When the cursor's text position is at or after the range start, the anchor is the
                // range start; otherwise it is the range end.
                if (SelectedTableRange.start <= pos)
                    other = editorView.getCursorFromTextPosition(SelectedTableRange.start, 2);
                else
                    other = editorView.getCursorFromTextPosition(SelectedTableRange.end, 5);

                // If the pointer's text position is at or past the range start, the anchor is the
                // start and the selection grows forward; otherwise it is anchored at the end and
                // grows backward.
                editorView.setSelection(other, desiredCursor, true);
            }
            else
            {
                Presentation.Model.moveCursorToViewPoint(pt.X, pt.Y, true);
            }
            IsChangingSelection = false;
        }

        /// <summary>
        /// Selects the pertinent segment of the table
        /// </summary>
        public void EndSelection(Point pt)
        {
            ExtendSelection(pt);
        }

        /// <summary>
        /// expands the existing selection to the whole table (`if not already so)
        /// </summary>
        public void ExtendSelectionToWholeTable()
        {
            // Uses the static end of the editor selection to decide which way to grow.
            var editorView = Presentation.Model.getEditorView();
            var curPos = editorView.getStaticCursor().getTextPos();
            IsChangingSelection = true;
            // If the static cursor is already inside the table, the table is simply reselected
            // whole through SelectTable, which also resets the anchor.
            if (TableInfo.tableRange.contains(curPos))
            {
                SelectTable();
                IsChangingSelection = false;
            }
            else
            {
                Cursor pos;
                // A cursor after the table start, and so after the table, extends back to the
                // table start. A cursor before the table extends forward to the table end.
                if (curPos > TableInfo.tableRange.getStartPosition())
                    pos = editorView.getCursorFromTextPosition(TableInfo.tableRange.getStartPosition(), 2);
                else
                    pos = editorView.getCursorFromTextPosition(TableInfo.tableRange.getEndPosition(), 5);
                editorView.moveCursorAndExtendSelection(pos, true, false);
                IsChangingSelection = false;
            }
        }

        public bool CanMoveTable()
        {
            // Comparing with true makes a missing presentation or model count as not movable.
            return Presentation?.Model?.canMoveTable() == true;
        }

        public bool CanMoveTableByOffset(Point position, Vector delta)
        {
            position = TranslateToViewPoint(position);
            // The delta is scaled from IP to pixels; the position is first translated into view
            // pixels.
            delta.X = Converter.ipToPixels(delta.X);
            delta.Y = Converter.ipToPixels(delta.Y);

            return Presentation?.Model?.canMoveTableByOffset(new WBEPoint((float)position.X, (float)position.Y), new WBEPoint((float)delta.X, (float)delta.Y)) == true;
        }

        public void MoveTableByOffset(Point position, Vector delta)
        {
            position = TranslateToViewPoint(position);
            // Small vertical movement within the threshold is dropped so a mostly horizontal drag
            // does not also shift rows. For example, a delta of (30, 3) IP becomes (30, 0) before
            // the pixel conversion.
            if (delta.Y.IsBetween(-DeltaYThresholdIP, DeltaYThresholdIP))
            {
                delta.Y = 0;
            }

            delta.X = Converter.ipToPixels(delta.X);
            delta.Y = Converter.ipToPixels(delta.Y);

            var newPosition = new WBEPoint((float)position.X, (float)position.Y);
            var newDelta = new WBEPoint((float)delta.X, (float)delta.Y);

            // The move is checked again with the final deltas; nothing is cleared or tracked if
            // the model refuses it.
            if (!(Presentation?.Model?.canMoveTableByOffset(newPosition, newDelta) == true)) return;

            // Cached table infos are cleared before the model changes the table's layout.
            Presentation?.ClearTableInfos();
            Presentation?.Model?.moveTableByOffset(TableInfo.tableRange, TableInfo.tableLevel, newPosition, newDelta);
            MSGA4Analytics.TrackEvent(TableEvents.move_table);
        }

        public void ResizeTable(double deltaW, double deltaH)
        {
            var editorView = Presentation?.Model?.getEditorView();
            if (editorView == null) return;

            // IP deltas are converted to twips for the library; if both come out zero, no resize
            // is made and the infos are kept.
            Twips dw = Converter.ipToLibraryTwips(deltaW);
            Twips dh = Converter.ipToLibraryTwips(deltaH);

            if (dw.Value == 0 && dh.Value == 0) return;
            Presentation?.ClearTableInfos();
            editorView.resizeTable(TableInfo.tableRange.getStartPosition(), TableInfo.tableLevel, dw, dh);
        }

        public void MakeTableActiveIfNoTableSelected(bool active)
        {
            // The range is copied into a new TDTextRange. Deactivating stores an empty range with
            // level 0.
            Presentation.TableSelectionVM.HoveredTableRangeAndLevel = active
                ? (new TDTextRange(TableInfo.tableRange.getStartPosition(), TableInfo.tableRange.getEndPosition()), TableInfo.tableLevel)
                : (new TDTextRange(), 0);
        }

        public void UpdateActive((TDTextRange tableRange, int tableLevel) activeTableRangeAndLevel)
        {
            // A null TableInfo counts as inactive.
            SetActive(TableInfo?.isActive(activeTableRangeAndLevel.tableRange, activeTableRangeAndLevel.tableLevel) == true);
        }

        private void SetActive(bool isActive)
        {
            // Each handle exists only in some rectangles: move and bounding rectangle at the
            // table's start, resize at its end. Missing ones are skipped.
            if (TableSelectAndMoveRectangle != null)
                TableSelectAndMoveRectangle.IsActive = isActive;
            if (TableRectangle != null)
                TableRectangle.IsActive = isActive;
            if (TableSelectAndResizeRectangle != null)
                TableSelectAndResizeRectangle.IsActive = isActive;
        }

        /// <summary>
        /// An outside selection change clears the anchor type and unsubscribes, so later
        /// ExtendSelection calls use the cursor-anchored path.
        /// </summary>
        private void Presentation_SelectionChanged()
        {
            if (IsChangingSelection) return;

            BeginSelectionType = ITableSelectionAndMoveDelegate.ElementType.None;
            Presentation.SelectionChanged -= Presentation_SelectionChanged;
        }

        private void RegisterSelectionChangedListener()
        {
            // Removing first keeps repeated Begin calls from subscribing the handler more than
            // once.
            Presentation.SelectionChanged -= Presentation_SelectionChanged;
            Presentation.SelectionChanged += Presentation_SelectionChanged;
        }

        #endregion

        #region Services provided to the View

        const float DELTA_Y_THRESHOLD_IP = 5;
        public float DeltaYThresholdIP => DELTA_Y_THRESHOLD_IP;

        /// <summary>
        /// Width of the whole-table select tile, converted to IP in the constructor.
        /// </summary>
        private static readonly Twips TableHandleSize = new Twips(165);
        /// <summary>
        /// Minimum thickness of row and column header strips; thinner areas are widened to it.
        /// </summary>
        private static readonly Twips MinSelectionSize = new Twips(72);

        public int RectIndex { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as WordTableSelectionAndMoveDelegate);
        }

        public override int GetHashCode()
        {
            return RectIdxTextRangeAndLevelTuple.GetHashCode();
        }

        public bool Equals(WordTableSelectionAndMoveDelegate other)
        {
            // A null other yields a tuple compared against null, which gives false.
            return RectIdxTextRangeAndLevelTuple.Equals(other?.RectIdxTextRangeAndLevelTuple);
        }

        /// <summary>
        /// GetHashCode and Equals both use this tuple, so equal delegates always hash alike.
        /// </summary>
        private
            (int rectIdx, int? tableRangeStart, int? tableRangeEnd, int? tableLevel, bool? isAtStartOfTable)
            RectIdxTextRangeAndLevelTuple =>
            (RectIndex, TableInfo?.tableRange?.getStartPosition(), TableInfo?.tableRange?.getEndPosition(),
                TableInfo?.tableLevel, TableInfo?.isAtStartOfTable);

        #endregion

        #region Constructor

        public WordTableSelectionAndMoveDelegate(WordBasePresenterViewModel presentation, int rectIndex, TableSelectionInfo info)
        {
            // The table range's end position serves as the table's id inside the automation ids of
            // its segments.
            TableId = info.tableRange.getEndPosition();
            TableInfo = new TableSelectionInfo(info);

            Presentation = presentation;
            RectIndex = rectIndex;

            CellSelectionRectangles = CreateViewModels(info.cells);
            RowSelectionRectangles = CreateViewModels(info.rows, CreateRowVM);
            ColumnSelectionRectangles = CreateViewModels(info.columns, CreateColumnVM);

            Rect tableRect = GetIPRectangle(info.tableRectangle);
            Rect tableRectWithHeaders = tableRect;
            // The lambdas capture the local rectangle, so each Union widens the same variable to
            // include the row and column headers.
            RowSelectionRectangles.ForEach(x => tableRectWithHeaders.Union(x.Rect));
            ColumnSelectionRectangles.ForEach(x => tableRectWithHeaders.Union(x.Rect));

            // A table split across several layout rectangles gets its move or select handle and
            // bounding rectangle only where it starts, and its resize handle only where it ends.
            if (info.isAtStartOfTable)
            {
                if (presentation.Model.canMoveTable())
                    TableSelectAndMoveRectangle = new TableSelectAndMoveSegmentViewModel(tableRect, this, TableId);
                else
                    TableSelectRectangle = new TableSelectionSegmentViewModel(tableRect, tableRectWithHeaders, this, Converter.twipsToIP(TableHandleSize.Value), TableId);

                TableRectangle = new TableRectViewModel(tableRect, this, TableId);
            }

            if (info.isAtEndOfTable)
            {
                TableSelectAndResizeRectangle = new TableSelectAndResizeSegmentViewModel(
                    tableRect,
                    GetIPSize(info.getMinTableSize()),
                    GetIPSize(info.getMaxTableSize()),
                    this,
                    TableId);
            }
        }

        private List<Type> CreateViewModels<Type>(TableSelectionSegments segments, Func<TwipsRect, int, Type> creator)
        {
            // Each segment's index in the list becomes the view model's MyIndex.
            return segments.Select((segment, index) => creator(segment.area, index)).ToList();
        }

        private List<TableCellSelectionSegmentViewModel> CreateViewModels(TableCellSelectionSegments segments)
        {
            return segments.Select((segment, index) => CreateCellVM(segment, index)).ToList();
        }

        private Rect GetIPRectangleInView(TwipsPoint origin, TwipsSize size)
        {
            // The rectangle is scaled from twips to IP, then moved from page-local into whole-view
            // coordinates.
            var r = Converter.twipsToIP(new Rect(origin.x.Value, origin.y.Value, size.width.Value, size.height.Value));

            if (Presentation.Model is WBETextInRectsPresentation textInRectsPresentation)
            {
                // For text-in-rects presentations, the offset is the pixel origin of rectangle
                // RectIndex, converted to IP.
                Rect p = Converter.pixelsToIP(textInRectsPresentation.getRectInWholeView((int)RectIndex));
                r.Offset(p.Left, p.Top);
            }
            else if (Presentation is WordWebViewModel wordWebViewModel)
            {
                // In the web view, the viewport origin is added; TranslateToViewPoint subtracts it
                // again.
                Rect vPort = wordWebViewModel.Viewport;
                r.Offset(vPort.X, vPort.Y);
            }

            return r;
        }

        private Rect GetIPRectangle(TwipsRect rect)
        {
            return GetIPRectangleInView(rect.origin, rect.size);
        }

        private Size GetIPSize(TwipsSize sz)
        {
            return Converter.twipsToIP(new Size(sz.width.Value, sz.height.Value));
        }

        private TableCellSelectionSegmentViewModel CreateCellVM(CellSelectionSegment segment, int index)
        {
            return new TableCellSelectionSegmentViewModel(
                GetIPRectangle(segment.area),
                this,
                Converter.twipsToIP(segment.cellLeftMargin.Value),
                index,
                TableId);
        }

        private TableRowSelectionSegmentViewModel CreateRowVM(TwipsRect selectionArea, int index)
        {
            // The strip is widened to at least MinSelectionSize and moved left so its right edge
            // stays put. For example, x 1000 and width 40 become x 968 and width 72, still ending
            // at 1040.
            var height = new Twips(Math.Max(selectionArea.size.width.Value, MinSelectionSize.Value));
            selectionArea.origin.x += selectionArea.size.width - height;
            selectionArea.size.width = height;

            return new TableRowSelectionSegmentViewModel(
                GetIPRectangle(selectionArea),
                this,
                index,
                TableId);
        }

        private TableColumnSelectionSegmentViewModel CreateColumnVM(TwipsRect selectionArea, int index)
        {
            // Column strips get the same treatment vertically: the bottom edge is kept and the top
            // is moved up when the strip is enlarged.
            var width = new Twips(Math.Max(selectionArea.size.height.Value, MinSelectionSize.Value));
            selectionArea.origin.y += selectionArea.size.height - width;
            selectionArea.size.height = width;

            return new TableColumnSelectionSegmentViewModel(
                GetIPRectangle(selectionArea),
                this,
                index,
                TableId);
        }

        #endregion

        #region Utils

        private Point TranslateToViewPoint(Point pt)
        {
            // The viewport origin, in IP, is removed before scaling to pixels, undoing the offset
            // added in GetIPRectangleInView.
            var vport = Presentation.Viewport;
            pt.Offset(-vport.Left, -vport.Top);
            pt = Converter.ipToPixels(pt);
            return pt;
        }

        #endregion
    }

    public static class ITableSelectionInfoExtensions
    {
        /// <summary>
        /// Returns the first cell that contains the point; otherwise it returns the cell with the
        /// nearest centre. For example, with distances of 30 and 12 it returns the second cell. An
        /// empty list gives 0.
        /// </summary>
        public static int FindCellIndex(this ITableSelectionAndMoveDelegate info, Point pt)
        {
            var idx = 0;
            var maxDist = double.MaxValue;

            for (var i = 0; i < info.CellSelectionRectangles.Count; i++)
            {
                if (info.CellSelectionRectangles[i].CellRectangle.Contains(pt))
                    return i;

                var d = pt.Distance(info.CellSelectionRectangles[i].CellRectangle.Center());
                if (d < maxDist)
                {
                    maxDist = d;
                    idx = i;
                }
            }

            return idx;
        }
        
        /// <summary>
        /// Looks up the cell list at the index FindCellIndex returns.
        /// </summary>
        public static TableCellSelectionSegmentViewModel FindCell(this ITableSelectionAndMoveDelegate info, Point pt)
        {
            return info.CellSelectionRectangles[info.FindCellIndex(pt)];
        }
    }
}
