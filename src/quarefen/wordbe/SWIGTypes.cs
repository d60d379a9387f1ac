/*
 * Wraps native addresses of several unrelated types in thin C# classes, so that interop calls can
 * pass them around without C# code seeing what they point at. Each of the nineteen classes has the
 * same shape. A constructor stores a given address with the new object as wrapper, and a
 * parameterless constructor stores a zero address. A static getCPtr turns an object, or null, back
 * into a HandleRef for a native call. The classes share no base type and hold no logic beyond
 * this.
 */
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Holds an address without owning it: the class has no finalizer or Dispose, so collecting an
    /// instance leaves the native memory behind it as it was.
    /// </summary>
    public class SWIGTYPE_p_quarefen__msw_sizeT_quarefen__MeasureTypeT_float_quarefen__DeclaredMeasureTypes__PixelsType_t_t
    {
        /// <summary>
        /// Assigned only in the two constructors, so an instance keeps one address for its whole
        /// life; pointing elsewhere means building a new wrapper.
        /// </summary>
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__msw_sizeT_quarefen__MeasureTypeT_float_quarefen__DeclaredMeasureTypes__PixelsType_t_t(IntPtr cPtr, bool futureUse)
        {
            // Passing this as the wrapper keeps the C# object reachable while a HandleRef copied
            // from it is in use, for example during a P/Invoke call that receives getCPtr's
            // result.
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__msw_sizeT_quarefen__MeasureTypeT_float_quarefen__DeclaredMeasureTypes__PixelsType_t_t()
        {
            // A null wrapper suffices here, because a zero address has nothing behind it that the
            // garbage collector would need to keep alive.
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__msw_sizeT_quarefen__MeasureTypeT_float_quarefen__DeclaredMeasureTypes__PixelsType_t_t obj)
        {
            // A null argument yields the same zero handle as an object built with the
            // parameterless constructor, so native code gets a null pointer in both cases and
            // cannot tell them apart.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// Identity is by reference: no Equals or == override exists, so two instances built from the
    /// same address compare unequal.
    /// </summary>
    public class SWIGTYPE_p_quarefen__msw_rectT_quarefen__MeasureTypeT_int32_t_quarefen__DeclaredMeasureTypes__TwipsType_t_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__msw_rectT_quarefen__MeasureTypeT_int32_t_quarefen__DeclaredMeasureTypes__TwipsType_t_t(IntPtr cPtr, bool futureUse)
        {
            // cPtr is not checked. IntPtr.Zero is accepted, and the result then passes a zero
            // address like a default-built object, except that its wrapper is this instead of
            // null.
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__msw_rectT_quarefen__MeasureTypeT_int32_t_quarefen__DeclaredMeasureTypes__TwipsType_t_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// getCPtr is static rather than an instance method, so that a null reference can be passed
        /// without a NullReferenceException.
        /// </summary>
        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__msw_rectT_quarefen__MeasureTypeT_int32_t_quarefen__DeclaredMeasureTypes__TwipsType_t_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// Unrelated to the other wrapper classes by inheritance, so an instance cannot be passed where
    /// another of these types is expected, even when the address is the same.
    /// </summary>
    public class SWIGTYPE_p_unsigned_int
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_unsigned_int(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_unsigned_int()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// To reuse an address under another of these types, read it back through
        /// getCPtr(obj).Handle and give it to that type's two-argument constructor, as in new
        /// SWIGTYPE_p_float(SWIGTYPE_p_unsigned_int.getCPtr(x).Handle, false).
        /// </summary>
        public static HandleRef getCPtr(SWIGTYPE_p_unsigned_int obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// The address is reachable from outside only through getCPtr; no property exposes it, and no
    /// method reads or writes the memory behind it.
    /// </summary>
    public class SWIGTYPE_p_unsigned_char
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_unsigned_char(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_unsigned_char()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        /// <summary>
        /// The returned HandleRef is a copy of the struct held in the field, so a caller cannot
        /// change the address stored in obj through it.
        /// </summary>
        public static HandleRef getCPtr(SWIGTYPE_p_unsigned_char obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// Holding an instance does not by itself keep the native object alive; whatever the address
    /// refers to must outlive every wrapper that still holds it.
    /// </summary>
    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__word__DocumentStatisticCollector_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__DocumentStatisticCollector_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__DocumentStatisticCollector_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__word__DocumentStatisticCollector_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_std__vectorT_quarefen__word__WBERect_t
    {
        private HandleRef swigCPtr;

        /// <summary>
        /// Several instances may be built from one address; each stores its own HandleRef, and none
        /// of them knows of the others.
        /// </summary>
        public SWIGTYPE_p_std__vectorT_quarefen__word__WBERect_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_std__vectorT_quarefen__word__WBERect_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_std__vectorT_quarefen__word__WBERect_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__word__EditController_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__EditController_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__EditController_t()
        {
            // Gives a placeholder that can be handed to a native call, which then receives a zero
            // address.
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__word__EditController_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_quarefen__word__boxes_model__paragraph_wrapper_delegate__wrapping_area
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__word__boxes_model__paragraph_wrapper_delegate__wrapping_area(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__word__boxes_model__paragraph_wrapper_delegate__wrapping_area()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__word__boxes_model__paragraph_wrapper_delegate__wrapping_area obj)
        {
            // Native code receiving this result must cope with a zero address, since both null and
            // default-built objects produce one.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__ParagraphProperties_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__ParagraphProperties_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__ParagraphProperties_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__ParagraphProperties_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// Not sealed, but its field is private and getCPtr is static, so a derived class can add
    /// members yet cannot change the handle getCPtr returns.
    /// </summary>
    public class SWIGTYPE_p_quarefen__word__WordDocFindListener
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__word__WordDocFindListener(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__word__WordDocFindListener()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__word__WordDocFindListener obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_quarefen__FindListener
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__FindListener(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__FindListener()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__FindListener obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_float
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_float(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_float()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_float obj)
        {
            // Example: for an object built as new SWIGTYPE_p_float(p, false), this returns a
            // HandleRef whose Handle is p and whose Wrapper is that object; for null it returns
            // Handle IntPtr.Zero with Wrapper null.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// No ToString override, so default text for an instance shows only the type name and never the
    /// address.
    /// </summary>
    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__text__text_object__text_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__text__text_object__text_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__text__text_object__text_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__text__text_object__text_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_quarefen__word__IPageViewController
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__word__IPageViewController(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__word__IPageViewController()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__word__IPageViewController obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    /// <summary>
    /// To test whether two wrappers hold the same address, compare getCPtr(a).Handle with
    /// getCPtr(b).Handle, since the objects themselves compare by reference.
    /// </summary>
    public class SWIGTYPE_p_quarefen__word__ClipboardController
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_quarefen__word__ClipboardController(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_quarefen__word__ClipboardController()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_quarefen__word__ClipboardController obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_std__pairT_std__u16string_std__u16string_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_std__pairT_std__u16string_std__u16string_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_std__pairT_std__u16string_std__u16string_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_std__pairT_std__u16string_std__u16string_t obj)
        {
            // Null is the only argument handled specially; any non-null instance returns its
            // stored handle, even one whose address is zero.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__word__InvalidateInfo_t
    {
        private HandleRef swigCPtr;

        /// <summary>
        /// Construction makes no native call and copies nothing; it only records the address.
        /// </summary>
        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__InvalidateInfo_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__InvalidateInfo_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__word__InvalidateInfo_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__word__IViewController_t
    {
        private HandleRef swigCPtr;

        /// <summary>
        /// Code that keeps only the IntPtr and drops the wrapper loses nothing on the native side,
        /// since the wrapper never owned the address; this constructor can wrap it again later.
        /// </summary>
        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__IViewController_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__word__IViewController_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__word__IViewController_t obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }

    public class SWIGTYPE_p_boost__shared_ptrT_quarefen__awt__ImageSource_t
    {
        private HandleRef swigCPtr;

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__awt__ImageSource_t(IntPtr cPtr, bool futureUse)
        {
            swigCPtr = new HandleRef(this, cPtr);
        }

        public SWIGTYPE_p_boost__shared_ptrT_quarefen__awt__ImageSource_t()
        {
            swigCPtr = new HandleRef(null, IntPtr.Zero);
        }

        public static HandleRef getCPtr(SWIGTYPE_p_boost__shared_ptrT_quarefen__awt__ImageSource_t obj)
        {
            // Same contract as the classes above: getCPtr(null) and getCPtr of a default-built
            // instance both give Handle IntPtr.Zero, while an instance built from p gives p.
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }
    }
}
