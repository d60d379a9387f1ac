using System;
using System.Windows;

namespace MiraLor.ViewModels
{
    /// <summary>
    /// A draggable point (a resize or adjust handle of a shape): its position, and events for the view
    /// when the point moved and when the drag released it.
    /// </summary>
    public interface IPointViewModel
    {
        event EventHandler PointMoved;

        event EventHandler PointReleased;

        Point Point { get; set; }

        double X { get; }

        double Y { get; }
    }
}
