// Stands in for the native document engine: an opaque handle to an optional point in twips.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Opaque handle to an optional point in twips; managed code only passes it back to the engine.
    /// </summary>
    public class SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
}
