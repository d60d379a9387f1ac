using System;

namespace DocumentLibrary
{
    /// <summary>
    /// The preset shapes of a document.
    /// </summary>
    public class AutoShapes : NativeHandle
    {
        public AutoShapes(IntPtr cPtr, bool cMemoryOwn)
            : base(cPtr, cMemoryOwn)
        {
        }
    }
}
