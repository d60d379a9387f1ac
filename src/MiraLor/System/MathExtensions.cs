using System.Windows;

namespace System
{
    /// <summary>
    /// Range and geometry helpers on numbers, points and rectangles. They live in the System
    /// namespace, as TableSelectionAndMoveManager's <c>using static System.MathExtensions</c> names
    /// them, because their users (labels, page numbers, print settings, the table movers, the
    /// accessibility text ranges) share no other namespace.
    /// </summary>
    public static class MathExtensions
    {
        /// <summary>
        /// Whether the value lies between min and max, both included.
        /// </summary>
        public static bool IsBetween<T>(this T value, T min, T max) where T : IComparable<T>
        {
            return value.CompareTo(min) >= 0 && value.CompareTo(max) <= 0;
        }

        /// <summary>
        /// The value, raised to min when below it and lowered to max when above it. When min is
        /// above max, max wins.
        /// </summary>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                value = min;
            }

            if (value.CompareTo(max) > 0)
            {
                value = max;
            }

            return value;
        }

        /// <summary>
        /// The point in the middle of the rectangle.
        /// </summary>
        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// The straight-line distance between the two points.
        /// </summary>
        public static double Distance(this Point point, Point other)
        {
            return (other - point).Length;
        }
    }
}
