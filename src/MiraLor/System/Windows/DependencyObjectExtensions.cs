using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using MiraLor.WpfUtils.Extensions;

namespace System.Windows
{
    /// <summary>
    /// Searches up and down the element tree. The class lives in System.Windows, the namespace of
    /// the DependencyObject it extends, because its users (the document views, the main window,
    /// the table border list, the ribbon behaviours) share no other one.
    /// </summary>
    public static class DependencyObjectExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, the element itself included unless includeSelf is false;
        /// null when there is none or the element is null. The search climbs the visual tree and,
        /// where that ends (a popup's root, text content), the logical tree.
        /// </summary>
        public static T FindParent<T>(this DependencyObject element, bool includeSelf = true) where T : DependencyObject
        {
            DependencyObject current = includeSelf ? element : GetParent(element);
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// The first descendant in the visual tree (depth first) of type T; null when there is none.
        /// </summary>
        public static T FindChildByType<T>(this DependencyObject element) where T : DependencyObject
        {
            return FindChildByType(element, typeof(T)) as T;
        }

        /// <summary>
        /// The first descendant in the visual tree (depth first) that is of the type or derives from
        /// it; null when there is none.
        /// </summary>
        public static DependencyObject FindChildByType(this DependencyObject element, Type type)
        {
            return element.ChildrenOfType<DependencyObject>().FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// Like FindChildByType, but also follows the logical children, so it reaches content that
        /// the visual tree does not hold (yet): a popup's content, a template not applied yet.
        /// </summary>
        public static DependencyObject FindAnyChildByType(this DependencyObject element, Type type)
        {
            return VisualAndLogicalDescendants(element).FirstOrDefault(type.IsInstanceOfType);
        }

        /// <summary>
        /// The view of a data item: the first descendant (depth first) whose DataContext is the item,
        /// passing over the ContentPresenter that only hosts it. Null when the item is null or
        /// nothing shows it.
        /// </summary>
        public static FrameworkElement FindChildByDataContext(this DependencyObject element, object dataContext)
        {
            if (dataContext == null)
            {
                return null;
            }

            return element.ChildrenOfType<FrameworkElement>()
                .FirstOrDefault(child => !(child is ContentPresenter) && Equals(child.DataContext, dataContext));
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element == null)
            {
                return null;
            }

            DependencyObject parent = element is Visual || element is Visual3D ? VisualTreeHelper.GetParent(element) : null;
            return parent ?? LogicalTreeHelper.GetParent(element);
        }

        /// <summary>
        /// The descendants of the element in the visual and the logical tree, depth first, each
        /// once; an element's logical children come after its visual ones.
        /// </summary>
        private static IEnumerable<DependencyObject> VisualAndLogicalDescendants(DependencyObject element)
        {
            if (element == null)
            {
                yield break;
            }

            var visited = new HashSet<DependencyObject> { element };
            var stack = new Stack<DependencyObject>();
            PushChildren(stack, element);
            while (stack.Count > 0)
            {
                DependencyObject current = stack.Pop();
                if (!visited.Add(current))
                {
                    continue;
                }

                yield return current;
                PushChildren(stack, current);
            }
        }

        private static void PushChildren(Stack<DependencyObject> stack, DependencyObject element)
        {
            var children = new List<DependencyObject>();
            if (element is Visual || element is Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < count; i++)
                {
                    children.Add(VisualTreeHelper.GetChild(element, i));
                }
            }

            children.AddRange(LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>());

            // Pushed last to first, so the first child is searched first.
            for (int i = children.Count - 1; i >= 0; i--)
            {
                stack.Push(children[i]);
            }
        }
    }
}
