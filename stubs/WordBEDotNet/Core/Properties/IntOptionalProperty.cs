// Stands in for the native document engine: an optional int property of an editor.
using System;

namespace quarefen.wordbe
{
    public class IntOptionalProperty : IntOptionalPropertyBase
    {
        internal IntOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public IntOptionalProperty()
        {
        }
    }
}
