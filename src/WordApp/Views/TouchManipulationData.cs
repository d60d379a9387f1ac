/*
 * Plain holder of touch-manipulation state: two origin points and a zoom value.
 */
using System.Windows;

namespace WordApp.Views
{
    internal class TouchManipulationData
    {
        public Point PreviousManipulationOrigin;

        public Point ManipulationOrigin;

        public double OriginalZoom;
    }
}
