using System.Windows;

namespace DocumentLibrary
{
    /// <summary>
    /// A shape found on a drawing sheet: its id and its bounds in model units.
    /// </summary>
    public class Shape
    {
        public Shape(ShapeIdType id, Rect bounds)
        {
            Id = id;
            Bounds = bounds;
        }

        public ShapeIdType Id { get; }

        public Rect Bounds { get; }
    }
}
