// Stands in for the native document engine: an optional property, the text position of the selected graphic.
using System;

namespace quarefen.wordbe
{
    public class TDTextPositionOptionalRangedProperty : OptionalPropertyWrapper<int>
    {
        internal TDTextPositionOptionalRangedProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public TDTextPositionOptionalRangedProperty()
        {
        }
    }
}
