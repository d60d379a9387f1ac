// Stands in for the native document engine: an optional int property of an editor.
using System;

namespace quarefen.wordbe
{
    public class IntOptionalPropertyBase : OptionalPropertyWrapper<int>
    {
        internal IntOptionalPropertyBase(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public IntOptionalPropertyBase()
        {
        }
    }
}
