using System.Windows;
using System.Windows.Controls.Primitives;

namespace MiraLor
{
    /// <summary>
    /// A round handle, large enough for a finger, that is dragged to move one end of a touch
    /// selection. It reports the drag through the DragDelta and DragCompleted events of Thumb.
    /// </summary>
    public class TouchThumb : Thumb
    {
        static TouchThumb()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TouchThumb), new FrameworkPropertyMetadata(typeof(TouchThumb)));
        }
    }
}
