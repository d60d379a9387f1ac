// Stands in for the native document engine: an optional property, the vertical alignment of the selected graphics.
using System;

namespace quarefen.wordbe
{
    public class GraphicVerticalAlignmentProperty : OptionalPropertyWrapper<GraphicVerticalAlignment>
    {
        internal GraphicVerticalAlignmentProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public GraphicVerticalAlignmentProperty()
        {
        }
    }
}
