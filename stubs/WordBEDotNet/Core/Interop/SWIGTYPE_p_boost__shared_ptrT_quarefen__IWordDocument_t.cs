// Stands in for the native document engine: an opaque handle to a shared document.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Opaque handle to a shared document; managed code only passes it back to the engine.
    /// </summary>
    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
}
