// Stands in for the native document engine: an optional float property of an editor.
using System;

namespace quarefen.wordbe
{
    public class FloatOptionalProperty : OptionalPropertyWrapper<float>
    {
        internal FloatOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public FloatOptionalProperty()
        {
        }
    }
}
