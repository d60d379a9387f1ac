using System;
using System.Windows;
using System.Windows.Media;

namespace WordApp
{
    /// <summary>
    /// A handle attached to a table that changes the table's place or size when dragged.
    /// IsMovable and IsResizable tell which of the two it does; every step of a drag raises
    /// HandlerDraggedEvent, so the view can show the offset reached so far.
    /// </summary>
    public class TableChangePositionSegmentViewModel : TableAttachedHandlerSegmentViewModel
    {
        public TableChangePositionSegmentViewModel(Rect tableRect, Rect handlerRect, Brush handlerBrush,
            ITableSelectionAndMoveDelegate owner, string automationId, bool isMovable, bool isResizable)
            : base(tableRect, handlerRect, handlerBrush, owner, automationId)
        {
            IsMovable = isMovable;
            IsResizable = isResizable;
        }

        /// <summary>Raised with this handle at every step of a drag.</summary>
        public event Action<object> HandlerDraggedEvent;

        public bool IsMovable { get; }

        public bool IsResizable { get; }

        public override void DeltaDragHandle(Vector delta)
        {
            base.DeltaDragHandle(delta);
            HandlerDraggedEvent?.Invoke(this);
        }
    }
}
