/*
 * Models the small square handle at a table's top-left corner, which selects the whole table.
 * Begin, extend and end all ignore the pointer position. Extend and end select the table when
 * CanExtendSelectionByIndex holds, and otherwise extend the selection to the whole table.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor;

namespace WordApp
{
    public class TableSelectionSegmentViewModel : BaseTableSelectionSegmentViewModel
    {
        private static readonly SolidColorBrush TableBrush = new SolidColorBrush(Color.FromRgb(128, 128, 128));
        private static readonly Cursor SelectTableCursor = CursorUtils.EnsureCursor(ref SelectTableCursor, "SelectTable.cur");

        public Rect TableRectangle { get; private set; }

        public Rect TableRectWithHeaders { get; private set; }

        /// <summary>
        /// The handle is a square of side handleSize just outside the corner: a tableRect at
        /// (100,50) with a handleSize of 8 gives the rectangle (92,42,8,8).
        /// </summary>
        public TableSelectionSegmentViewModel(Rect tableRect, Rect tableRectWithHeaders, ITableSelectionAndMoveDelegate o, double handleSize, int tableId)
            : base(new Rect(tableRect.Left - handleSize, tableRect.Top - handleSize, handleSize, handleSize), o, TableBrush, level: 0, ident: $"TableSelect_{tableId}")
        {
            TableRectangle = tableRect;
            TableRectWithHeaders = tableRectWithHeaders;
        }

        /// <summary>
        /// Pressing the handle selects the table at once, with no drag needed.
        /// </summary>
        public override void BeginSelection()
        {
            Owner.SelectTable();
        }

        public override void ExtendSelection(Point pt)
        {
            if (CanExtendSelectionByIndex)
            {
                Owner.SelectTable();
            }
            else
            {
                Owner.ExtendSelectionToWholeTable();
            }
        }

        public override void EndSelection(Point pt)
        {
            if (CanExtendSelectionByIndex)
            {
                Owner.SelectTable();
            }
            else
            {
                Owner.ExtendSelectionToWholeTable();
            }
        }

        public override ITableSelectionAndMoveDelegate.ElementType Type => ITableSelectionAndMoveDelegate.ElementType.Table;

        public override Cursor MouseOverCursor => SelectTableCursor;
    }
}
