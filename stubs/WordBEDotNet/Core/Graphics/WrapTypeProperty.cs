// Stands in for the native document engine: an optional property, the wrap type of the selected graphics.
using System;

namespace quarefen.wordbe
{
    public class WrapTypeProperty : OptionalPropertyWrapper<GraphicWrapType>
    {
        internal WrapTypeProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public WrapTypeProperty()
        {
        }
    }
}
