/*
 * View models for the overlay pieces drawn over a table: the whole-table handle, a handle attached
 * to the table, and the cell, column and row selection strips, plus the table's bounding
 * rectangle. Each one passes its hit rectangle, brush, index and automation id to
 * BaseTableSelectionSegmentViewModel. Each one forwards mouse gestures to Owner, the
 * ITableSelectionAndMoveDelegate for its table. Begin is called on press and Extend while
 * dragging; End then turns the gesture into a text selection. The cell, column and row models
 * choose by CanExtendSelectionByIndex whether a drag extends by segment index or by raw point.
 */
using System;
using System.Linq;
using System.Windows.Input;
using quarefen;
using quarefen.wordbe;
using WordApp.WebView;
using MiraLor;
using MiraLor.Utils;
using Thickness = System.Windows.Thickness;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Brush = System.Windows.Media.Brush;
using Cursor = System.Windows.Input.Cursor;
using Panel = System.Windows.Controls.Panel;
using Rectangle = System.Windows.Shapes.Rectangle;
using Binding = System.Windows.Data.Binding;
using DesignerProperties = System.ComponentModel.DesignerProperties;
using Vector = System.Windows.Vector;

namespace WordApp
{
    /// <summary>
    /// Whole-table selection handle, used when the table cannot be moved; pressing it selects the
    /// entire table.
    /// </summary>
    public class TableSelectionSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        /// <summary>
        /// Shared by every instance, so all table handles use the same gray brush.
        /// </summary>
        private static readonly System.Windows.Media.SolidColorBrush TableBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(128, 128, 128));
        private static readonly Cursor SelectTableCursor = CursorUtils.EnsureCursor(ref SelectTableCursor, "SelectTable.cur");

        /// <summary>
        /// The full table rectangle; the base Rect holds only the narrow handle tile.
        /// </summary>
        public Rect TableLayoutRectangle { get; private set; }

        /// <summary>
        /// If the tile is narrower than the table, it sits at the table's left edge, inset by half
        /// the border thickness on each side. For example, a table 100 wide, tile 8 and thickness 2
        /// gives a tile at (Left+1, Top+1) sized 8 by Height-2. Otherwise, for a tile of 120, it is
        /// pushed left of the headers' right edge: Left = headersRight - 120 - 1.
        /// </summary>
        public TableSelectionSegmentViewModel(
            Rect tableRectangle, Rect tableRectangleWithHeaders, 
            ITableSelectionAndMoveDelegate wordDelegate, double selectionTileWidth, int tableId, double thickness = 0)
            : base(
                selectionTileWidth < tableRectangle.Width
                    ? new Rect(tableRectangle.Left + thickness / 2, tableRectangle.Top + thickness / 2, selectionTileWidth, tableRectangle.Height - thickness)
                    : new Rect(tableRectangleWithHeaders.Right - selectionTileWidth -thickness / 2, tableRectangle.Top + thickness / 2, selectionTileWidth, tableRectangle.Height - thickness),
                wordDelegate, 
                TableBrush, 
                0,
                $"TableSelect_{tableId}",
                thickness)
        {
            TableLayoutRectangle = tableRectangle;
        }

        public override void BeginSelection()
        {
            // Pressing on the handle selects the entire table range at once, and that also sets
            // the anchor for later extension.
            Owner.SelectTable();
        }

        public override void ExtendSelection(Point pt)
        {
            // A drag carries on from the table selection by view point, because there are no
            // indices to extend by.
            Owner.ExtendSelection(pt);
        }

        public override void EndSelection(Point pt)
        {
            Owner.EndSelection(pt);
        }

        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Table;
        
        public override Cursor MouseOverCursor => SelectTableCursor;
    }

    /// <summary>
    /// Handle fixed to a table whose drag behaviour is supplied by subclasses through the virtual
    /// drag hooks; a click on it selects the table.
    /// </summary>
    public class TableAttachedHandlerSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        public TableAttachedHandlerSegmentViewModel(Rect tableRect, Rect handlerRect,
            Brush handlerBrush, ITableSelectionAndMoveDelegate o, string automationId) :
            base(handlerRect, o, handlerBrush, 0, automationId, 1)
        {
            // Both rectangles start as the same table rectangle; ChangedTableRect is the one meant
            // to change while the handle is dragged.
            InitialTableRect = tableRect;
            ChangedTableRect = tableRect;
        }

        public Rect InitialTableRect { get; private set; }
        private Rect _changedTableRect;
        public Rect ChangedTableRect
        {
            get => _changedTableRect;

            // SetProperty raises change notification, so bound views see every new rectangle.
            protected set => SetProperty(ref _changedTableRect, value);
        }
        /// <summary>
        /// Press and drag do nothing here, so only the release in EndSelection has an effect.
        /// </summary>
        public override void BeginSelection()
        {
        }

        public override void ExtendSelection(Point pt)
        {
        }

        public override void EndSelection(Point pt)
        {
            // Releasing the handle selects the whole table, whatever point it was released at.
            Owner.SelectTable();
        }

        /// <summary>
        /// Empty hook, overridden by handles that react to being dragged.
        /// </summary>
        public virtual void StartDragHandle()
        {
        }

        public virtual void DeltaDragHandle(Vector delta)
        {
        }

        public virtual void EndDragHandle()
        {
        }

        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Table;
        
        private Cursor _mouseOverCursor;
        public override Cursor MouseOverCursor => _mouseOverCursor;

        /// <summary>
        /// Raises the change only when the cursor actually differs, so setting the same cursor
        /// again causes no rebinding.
        /// </summary>
        protected void SetMouseOverCursor(Cursor mouseOverCursor)
        {
            if (_mouseOverCursor == mouseOverCursor) return;
            _mouseOverCursor = mouseOverCursor;
            NotifyPropertyChanged(nameof(MouseOverCursor));
        }

        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                // The action passed to SetProperty raises the IsActive change for bindings such as
                // the view's active state.
                SetProperty(ref _isActive, value,
                    action: () => NotifyPropertyChanged(nameof(IsActive)));
            }
        }
    }

    /// <summary>
    /// Selection strip on the left side of a single cell; a drag extends the selection across
    /// cells.
    /// </summary>
    public class TableCellSelectionSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        private static readonly System.Windows.Media.SolidColorBrush CellBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 255));
        private static readonly Cursor SelectCellCursor = CursorUtils.EnsureCursor(ref SelectCellCursor, "SelectCell.cur");

        public Rect CellRectangle { get; private set; }

        /// <summary>
        /// The hit rectangle keeps the cell's left and top but is only selectionTileWidth wide. The
        /// caller derives that width from the cell's left margin.
        /// </summary>
        public TableCellSelectionSegmentViewModel(Rect area, ITableSelectionAndMoveDelegate o, double selectionTileWidth, int myIdx, int tableId) :
            base(new Rect(area.Left, area.Top, selectionTileWidth, area.Height), o, CellBrush, myIdx, $"TableCell_{tableId}_{myIdx}")
        {
            // Kept so that FindCellIndex can hit-test against and measure to the whole cell, not
            // just the strip.
            CellRectangle = area;
        }

        public override void BeginSelection()
        {
            // MyIndex is the cell's position in the owner's cell list, which becomes the anchor of
            // the selection.
            Owner.BeginCellSelection(MyIndex);
        }

        public override void ExtendSelection(Point pt)
        {
            // FindCellIndex is an extension on the interface, hence the cast. It returns the cell
            // under the point or, if none, the nearest cell by centre.
            if (CanExtendSelectionByIndex)
                Owner.ExtendCellSelection(((ITableSelectionAndMoveDelegate)Owner).FindCellIndex(pt));
            else
                Owner.ExtendSelection(pt);

        }

        /// <summary>
        /// Releasing applies the same extension one last time at the release point.
        /// </summary>
        public override void EndSelection(Point pt)
        {
            if (CanExtendSelectionByIndex)
                Owner.EndCellSelection(((ITableSelectionAndMoveDelegate)Owner).FindCellIndex(pt));
            else
                Owner.EndSelection(pt);
        }

        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Cell;

        public override Cursor MouseOverCursor => SelectCellCursor;
    }

    /// <summary>
    /// Selection strip above a column; a drag extends the selection over neighbouring columns.
    /// </summary>
    public class TableColumnSelectionSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        private static readonly System.Windows.Media.SolidColorBrush ColumnBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0));
        private static readonly Cursor SelectColumnCursor = CursorUtils.EnsureCursor(ref SelectColumnCursor, "SelectColumn.cur");

        public TableColumnSelectionSegmentViewModel(Rect r, ITableSelectionAndMoveDelegate o, int myIdx, int tableId) :
            base(r, o, ColumnBrush, myIdx, $"TableColumn_{tableId}_{myIdx}")
        {
        }

        public override void BeginSelection()
        {
            Owner.BeginColumnSelection(MyIndex);
        }

        public override void ExtendSelection(Point pt)
        {
            // If index extension is not possible, the drag falls back to the cell under the point
            // and extends from that cell's centre. The selection then follows cell rules instead
            // of column rules.
            if (CanExtendSelectionByIndex)
                Owner.ExtendColumnSelection(FindColumnIndex(pt));
            else
            {
                var targetCellRect = Owner.FindCell(pt);
                targetCellRect.ExtendSelection(targetCellRect.CellRectangle.Center());
            }
        }

        public override void EndSelection(Point pt)
        {
            // Same split as ExtendSelection, applied at the release point.
            if (CanExtendSelectionByIndex)
                Owner.EndColumnSelection(FindColumnIndex(pt));
            else
            {
                var targetCellRect = Owner.FindCell(pt);
                targetCellRect.EndSelection(targetCellRect.CellRectangle.Center());
            }
        }

        /// <summary>
        /// First column whose right edge is at or past pt.X. FindIndex gives −1 beyond the last
        /// column, which maps to the last column. For example, with right edges 100, 200 and 300, X = 150
        /// gives 1 and X = 350 gives 2.
        /// </summary>
        private int FindColumnIndex(Point pt)
        {
            // An empty column list gives -1, and Math.Max then clamps the result to 0.
            var idx = Owner.ColumnSelectionRectangles.FindIndex(vm => pt.X <= vm.Rect.X + vm.Rect.Width);
            return idx < 0 ? Math.Max(0, Owner.ColumnSelectionRectangles.Count - 1) : idx;
        }

        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Column;
        
        public override Cursor MouseOverCursor => SelectColumnCursor;
    }

    /// <summary>
    /// Selection strip beside a row; a drag extends the selection over neighbouring rows.
    /// </summary>
    public class TableRowSelectionSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        private static readonly System.Windows.Media.SolidColorBrush RowBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0));
        private static readonly Cursor SelectRowCursor = CursorUtils.EnsureCursor(ref SelectRowCursor, "SelectRow.cur");

        public TableRowSelectionSegmentViewModel(Rect r, ITableSelectionAndMoveDelegate o, int myIdx, int tableId) :
            base(r, o, RowBrush, myIdx, $"TableRow_{tableId}_{myIdx}")
        {
        }

        public override void BeginSelection()
        {
            Owner.BeginRowSelection(MyIndex);
        }

        public override void ExtendSelection(Point pt)
        {
            // Index mode picks the row by the pointer's Y; otherwise the owner extends by view
            // point.
            if (CanExtendSelectionByIndex)
                Owner.ExtendRowSelection(FindRowIndex(pt));
            else
                Owner.ExtendSelection(pt);
        }

        public override void EndSelection(Point pt)
        {
            if (CanExtendSelectionByIndex)
                Owner.EndRowSelection(FindRowIndex(pt));
            else
                Owner.EndSelection(pt);
        }

        /// <summary>
        /// First row whose bottom edge is at or past pt.Y. Beyond the last row, −1 maps to the last row.
        /// </summary>
        private int FindRowIndex(Point pt)
        {
            // For example, with bottom edges 50 and 100, Y = 70 gives 1 and Y = 120 gives -1,
            // which becomes 1.
            var idx = Owner.RowSelectionRectangles.FindIndex(vm => pt.Y <= vm.Rect.Y + vm.Rect.Height);
            return idx < 0 ? Math.Max(0, Owner.RowSelectionRectangles.Count - 1) : idx;
        }
       
        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Row;
        
        public override Cursor MouseOverCursor => SelectRowCursor;
    }

    /// <summary>
    /// The table's whole bounding rectangle. It takes part only in hover activation, not in
    /// selection: its index is -1 and its selection methods are empty.
    /// </summary>
    public class TableRectViewModel : BaseTableSelectionSegmentViewModel
    {
        private static readonly System.Windows.Media.SolidColorBrush TableRectBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(128, 128, 128));
        /// <summary>
        /// A null cursor leaves the cursor of whatever lies beneath in place.
        /// </summary>
        public override Cursor MouseOverCursor => null;

        public TableRectViewModel(Rect tableRect, 
            ITableSelectionAndMoveDelegate o, int tableId) 
            : base(tableRect, o, TableRectBrush, -1, $"TableRect_{tableId}")
        {
        }

        /// <summary>
        /// Passing true marks this table as hovered on the presentation, and false clears it; the
        /// call is skipped if there is no owner.
        /// </summary>
        public void TryMakeTableActive(bool active)
        {
            Owner?.MakeTableActiveIfNoTableSelected(active);
        }

        public override void BeginSelection()
        {
        }

        public override void ExtendSelection(Point pt)
        {
        }

        public override void EndSelection(Point pt)
        {
        }

        /// <summary>
        /// Type None keeps this rectangle out of the cell, row, column and table selection paths.
        /// </summary>
        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.None;

        private bool _isActive;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(
                    ref _isActive, 
                    value,
                    action: () => NotifyPropertyChanged(nameof(IsActive)));
            }
        }
    }
}
