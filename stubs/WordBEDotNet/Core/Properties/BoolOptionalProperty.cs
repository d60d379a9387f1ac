// Stands in for the native document engine: an optional bool property of an editor.
using System;

namespace quarefen.wordbe
{
    public class BoolOptionalProperty : OptionalPropertyWrapper<bool>
    {
        internal BoolOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public BoolOptionalProperty()
        {
        }
    }
}
