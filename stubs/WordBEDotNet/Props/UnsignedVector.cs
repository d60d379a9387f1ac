// Stands in for the native document engine: a vector of unsigned ints.
using System.Collections.Generic;

namespace quarefen.wordbe
{
    public class UnsignedVector : EngineVector<uint>
    {
        public UnsignedVector()
        {
        }

        public UnsignedVector(int capacity) : base(capacity)
        {
        }

        public UnsignedVector(IEnumerable<uint> items) : base(items)
        {
        }
    }
}
