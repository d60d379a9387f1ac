/*
 * Zoom gesture state: phase, scroll flag, zoom level, and the optional current and start centers.
 */
using System.Windows;

namespace WordApp.Views;

public struct ZoomAndCenter
{
    public EState State;
    public bool ZoomingWithScroll;
    public double Zoom;
    public Point? Center;
    public Point? StartCenter;

    public enum EState
    {
        Started,
        Completed,
    }
}
