using System.Collections.Generic;

namespace QuareFen.Configuration
{
    /// <summary>
    /// A list kept in the module settings.
    /// </summary>
    public interface IItemCollection<T> : IEnumerable<T>
    {
        int Count { get; }

        void Add(T item);

        /// <summary>
        /// Removes the first item equal to the given one; false when there is none.
        /// </summary>
        bool Remove(T item);
    }
}
