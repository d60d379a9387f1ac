/*
 * Drives the handle at a table's bottom-right corner, which resizes the table by dragging. Each
 * drag step grows the starting rectangle by the drag delta, keeps it within the minimum and
 * maximum table sizes, and stores it as a preview. Ending the drag passes the width and height
 * change to the owner and restores the preview to the starting rectangle.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MiraLor;

namespace WordApp
{
    public class TableSelectAndResizeSegmentViewModel : TableAttachedHandlerSegmentViewModel
    {
        private static readonly Cursor SelectAndResizeTableCursor;
        private static readonly Size IconSize;
        private static readonly Brush IconBrush;

        /// <summary>
        /// Bounds for the previewed table size, applied separately to width and height.
        /// </summary>
        private readonly Size _minTableSize;
        private readonly Size _maxTableSize;

        static TableSelectAndResizeSegmentViewModel()
        {
            SelectAndResizeTableCursor = Cursors.SizeNWSE;

            var image = MiraLor.DpiAwareImageTools.LoadImage("ResizeTableIcon", "png");
            IconSize = new Size(image.Width, image.Height);
            IconBrush = new ImageBrush(image);
        }

        /// <summary>
        /// The resize icon sits just below and right of the table's bottom-right corner.
        /// </summary>
        public TableSelectAndResizeSegmentViewModel(Rect tableRect, Size minTableSize, Size maxTableSize, ITableSelectionAndMoveDelegate o, int tableId)
            : base(tableRect, new Rect(tableRect.Right, tableRect.Bottom, IconSize.Width, IconSize.Height),
                  IconBrush, o, $"TableResize_{tableId}")
        {
            _minTableSize = minTableSize;
            _maxTableSize = maxTableSize;
            SetMouseOverCursor(SelectAndResizeTableCursor);
        }

        public override void DeltaDragHandle(Vector delta)
        {
            // Rect is a struct, so this is a copy; the top-left corner stays fixed and only the
            // size changes.
            var newRect = InitialTableRect;

            var newWidth = InitialTableRect.Size.Width + delta.X;
            var newHeight = InitialTableRect.Size.Height + delta.Y;

            // Example: an initial width of 200 and a delta.X of 50 give 250, which becomes 240
            // when the maximum width is 240.
            newWidth = newWidth.Clamp(_minTableSize.Width, _maxTableSize.Width);
            newHeight = newHeight.Clamp(_minTableSize.Height, _maxTableSize.Height);

            newRect.Size = new Size(newWidth, newHeight);
            ChangedTableRect = newRect;
        }

        public override void EndDragHandle()
        {
            // With the example above, the owner receives a width change of 40.
            Owner?.ResizeTable(ChangedTableRect.Size.Width - InitialTableRect.Size.Width,
                               ChangedTableRect.Size.Height - InitialTableRect.Size.Height);

            ChangedTableRect = InitialTableRect;
        }
    }
}
