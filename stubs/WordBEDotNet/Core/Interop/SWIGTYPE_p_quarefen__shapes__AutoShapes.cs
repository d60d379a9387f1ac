// Stands in for the native document engine: an opaque handle to the preset shapes of a presentation.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Opaque handle to the preset shapes of a presentation; managed code only passes it on.
    /// </summary>
    public class SWIGTYPE_p_quarefen__shapes__AutoShapes
    {
        private HandleRef swigCPtr;

        internal SWIGTYPE_p_quarefen__shapes__AutoShapes(IntPtr cPtr)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__shapes__AutoShapes obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
}
