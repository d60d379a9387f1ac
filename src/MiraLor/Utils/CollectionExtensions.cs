using System;
using System.Collections.Generic;

namespace MiraLor.Utils
{
    /// <summary>
    /// List operations for collections that lack them, such as the ObservableCollection behind a
    /// view. Each change goes through the collection's own Add and RemoveAt, so a bound view hears
    /// of every item.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds the items at the end, in their order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Removes every item that matches and returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this IList<T> list, Func<T, bool> match)
        {
            int removed = 0;
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    list.RemoveAt(i);
                    removed++;
                }
            }

            return removed;
        }

        /// <summary>
        /// Whether the collection holds no item.
        /// </summary>
        public static bool IsEmpty<T>(this ICollection<T> collection)
        {
            return collection.Count == 0;
        }
    }
}
