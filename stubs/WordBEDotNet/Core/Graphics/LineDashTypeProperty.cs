// Stands in for the native document engine: an optional property, the line dashing of the selected shapes.
using System;

namespace quarefen.wordbe
{
    public class LineDashTypeProperty : OptionalPropertyWrapper<LineDashType>
    {
        internal LineDashTypeProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public LineDashTypeProperty()
        {
        }
    }
}
