// Stands in for the native document engine: the common part of the engine's vector classes.
using System;
using System.Collections.Generic;

namespace quarefen.wordbe
{
    /// <summary>
    /// A vector handed between the app and the engine: a managed list with the members the app
    /// uses (Add, Count, the indexer, enumeration, collection initializers). Disposing it does
    /// nothing, as it owns no native memory.
    /// </summary>
    public class EngineVector<T> : List<T>, IDisposable
    {
        public EngineVector()
        {
        }

        public EngineVector(IEnumerable<T> items) : base(items)
        {
        }

        public EngineVector(int capacity) : base(capacity)
        {
        }

        public void Dispose()
        {
        }
    }
}
