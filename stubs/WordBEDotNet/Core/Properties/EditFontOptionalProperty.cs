// Stands in for the native document engine: an optional EditFont property of an editor.
using System;

namespace quarefen.wordbe
{
    public class EditFontOptionalProperty : OptionalPropertyWrapper<EditFont>
    {
        internal EditFontOptionalProperty(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
        }

        public EditFontOptionalProperty()
        {
        }
    }
}
