using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MiraLor.WpfUtils.Extensions
{
    /// <summary>
    /// Searches of the visual tree below an element.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Every visual descendant of the given type, parents before their children, in the order
        /// of the visual tree; the element itself is not included.
        /// </summary>
        public static IEnumerable<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            if (element == null)
            {
                yield break;
            }

            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T match)
                {
                    yield return match;
                }

                foreach (T descendant in child.ChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
