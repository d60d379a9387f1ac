// Stands in for the native document engine: an optional EditColor property of an editor.
using System;

namespace quarefen.wordbe
{
    public class EditColorOptionalProperty : OptionalPropertyWrapper<EditColor>
    {
        internal EditColorOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public EditColorOptionalProperty()
        {
        }
    }
}
