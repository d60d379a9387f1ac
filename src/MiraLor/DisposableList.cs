using System;
using System.Collections.Generic;

namespace MiraLor
{
    /// <summary>
    /// A list that owns its items: disposing the list disposes every item that is disposable, then
    /// empties the list.
    /// </summary>
    public class DisposableList<T> : List<T>, IDisposable
    {
        public DisposableList()
        {
        }

        public DisposableList(IEnumerable<T> items) : base(items)
        {
        }

        public void Dispose()
        {
            foreach (T item in this)
            {
                (item as IDisposable)?.Dispose();
            }

            Clear();
        }
    }
}
