using System;

namespace DocumentLibrary
{
    /// <summary>
    /// The document's ink layer.
    /// </summary>
    public class InkEditor : NativeHandle
    {
        public InkEditor(IntPtr cPtr, bool cMemoryOwn)
            : base(cPtr, cMemoryOwn)
        {
        }
    }
}
