/*
 * Holds a segment's state: its rectangle, owner, brush, index, opacity and automation id, all set
 * in the constructor. Derived types supply the cursor, the element type and the selection steps.
 * Hit tests go through Rect, and extending by index depends on the owner's begin type matching
 * this segment's type.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Point = System.Windows.Point;

namespace WordApp
{
    public abstract class BaseTableSelectionSegmentViewModel : MiraLor.ViewModelBase
    {
        /// <summary>
        /// Derived types may replace the rectangle; Contains and the view-side coordinate
        /// translation read the current value.
        /// </summary>
        public Rect Rect { get; protected set; }

        public ITableSelectionAndMoveDelegate Owner { get; private set; }
        public Brush SegmentBrush { get; private set; }
        public int MyIndex { get; private set; }
        public double Opacity { get; private set; }

        public BaseTableSelectionSegmentViewModel(Rect r, ITableSelectionAndMoveDelegate o, Brush brush, int myIdx, string automationId, double opacity = 0)
        {
            Rect = r;
            Owner = o;
            SegmentBrush = brush;
            MyIndex = myIdx;
            Opacity = opacity;

            AutomationId = automationId;
        }
       

        public virtual void OnMouseDown() {}
        public abstract Cursor MouseOverCursor { get; }


        public abstract void BeginSelection();

        public bool Contains(Point pt)
        {
            return Rect.Contains(pt);
        }
        public abstract void ExtendSelection(Point pt);
        public abstract void EndSelection(Point pt);

        /// <summary>
        /// True only when the owner began its selection on the same element type as this segment.
        /// </summary>
        public bool CanExtendSelectionByIndex
        {
            get
            {
                return Owner.BeginSelectionType == Type;
            }
        }

        public abstract ITableSelectionAndMoveDelegate.ElementType Type
        {
            get;
        }

        public string AutomationId { get; private set; }
    }
}
