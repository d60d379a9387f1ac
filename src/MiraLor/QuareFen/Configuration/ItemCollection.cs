using System.Collections;
using System.Collections.Generic;

namespace QuareFen.Configuration
{
    /// <summary>
    /// A list kept in the module settings.
    /// </summary>
    public class ItemCollection<T> : IItemCollection<T>
    {
        private readonly List<T> items;

        public ItemCollection(IEnumerable<T> items)
        {
            // Copies the given items, so later changes to the source sequence do not reach this
            // collection.
            this.items = new List<T>(items);
        }

        public int Count => items.Count;

        public void Add(T item)
        {
            items.Add(item);
        }

        public bool Remove(T item)
        {
            // Removes only the first equal item; false when there is none.
            return items.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
