/*
 * Drives the handle above and to the left of a table, which selects the table on click and moves
 * it by dragging. Each drag step offsets a preview rectangle from the starting table rectangle.
 * The cursor switches to a no-entry cursor whenever the owner rejects that offset. Ending the drag
 * applies the total offset through the owner and resets the preview.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor;

namespace WordApp
{
    public class TableSelectAndMoveSegmentViewModel : TableAttachedHandlerSegmentViewModel
    {
        private static readonly Cursor SelectAndMoveTableCursor;

        private static readonly Size IconSize;
        private static readonly Brush IconBrush;

        static TableSelectAndMoveSegmentViewModel()
        {
            SelectAndMoveTableCursor = CursorUtils.EnsureCursor(ref SelectAndMoveTableCursor, "MoveSelection.cur");

            var image = MiraLor.DpiAwareImageTools.LoadImage("MoveTableIcon", "png");
            IconSize = new Size(image.Width, image.Height);
            IconBrush = new ImageBrush(image);
        }

        /// <summary>
        /// The move icon sits just above and left of the table's top-left corner.
        /// </summary>
        public TableSelectAndMoveSegmentViewModel(Rect tableRect, ITableSelectionAndMoveDelegate o, int tableId)
            : base(tableRect, new Rect(tableRect.Left - IconSize.Width, tableRect.Top - IconSize.Height, IconSize.Width, IconSize.Height),
                  IconBrush, o, $"TableMove_{tableId}")
        {
            SetMouseOverCursor(SelectAndMoveTableCursor);
        }

        public override void DeltaDragHandle(Vector delta)
        {
            // The offset is applied to the initial rectangle, not the previous step's: with
            // TopLeft (100,50) and delta (10,-5), the preview sits at (110,45).
            ChangedTableRect = Rect.Offset(InitialTableRect, delta.X, delta.Y);

            if (Owner?.CanMoveTableByOffset(InitialTableRect.TopLeft, delta) ?? false)
            {
                SetMouseOverCursor(SelectAndMoveTableCursor);
            }
            else
            {
                SetMouseOverCursor(Cursors.No);
            }

        }

        public override void OnMouseDown()
        {
            Owner?.SelectTable();
        }

        public bool CanMoveTable()
        {
            return Owner?.CanMoveTable() ?? false;
        }

        public override void EndDragHandle()
        {
            // Recovers the whole drag delta, e.g. (110,45) minus (100,50) gives (10,-5).
            var tableOffset = ChangedTableRect.TopLeft - InitialTableRect.TopLeft;

            Owner?.MoveTableByOffset(InitialTableRect.TopLeft, tableOffset);
            // Reset so that the next drag starts from the unmoved rectangle.
            ChangedTableRect = InitialTableRect;
            SetMouseOverCursor(SelectAndMoveTableCursor);
        }
    }
}
