// Stands in for the native document engine: an optional string property of an editor.
using System;

namespace quarefen.wordbe
{
    public class StringOptionalProperty : OptionalPropertyWrapper<string>
    {
        internal StringOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public StringOptionalProperty()
        {
        }
    }
}
