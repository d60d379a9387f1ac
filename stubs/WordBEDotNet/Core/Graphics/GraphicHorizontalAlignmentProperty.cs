// Stands in for the native document engine: an optional property, the horizontal alignment of the selected graphics.
using System;

namespace quarefen.wordbe
{
    public class GraphicHorizontalAlignmentProperty : OptionalPropertyWrapper<GraphicHorizontalAlignment>
    {
        internal GraphicHorizontalAlignmentProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public GraphicHorizontalAlignmentProperty()
        {
        }
    }
}
