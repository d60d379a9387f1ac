/*
 * Exposes a native graphic-properties editor to managed code by holding its native pointer in
 * swigCPtr and forwarding every property read, property write and query to a matching
 * WordBEDotNetPINVOKE entry point. Each forwarding member follows one pattern: make the native
 * call, then check SWIGPendingException.Pending and rethrow whatever the native side recorded, so
 * a native error surfaces right after the call that caused it. Getters wrap each returned pointer
 * in a new managed object built with ownership false, and turn a zero pointer into null. Dispose
 * frees the native object only when this wrapper owns it, clears the handle, and then chains to
 * the base class, which keeps its own upcast pointer.
 */
namespace quarefen.wordbe {

/// <summary>
/// Managed handle to one native editor; the static members return shared wrap-type values and the
/// instance members read or replace the editor's property objects and query its selection.
/// </summary>
public class GraphicPropertiesEditor : PropertiesEditorBase {
    /// <summary>
    /// Native pointer used as the first argument of every instance call; Dispose resets it to a
    /// zero handle, and a zero handle also makes Dispose skip the native delete.
    /// </summary>
    private global::System.Runtime.InteropServices.HandleRef swigCPtr;
    /// <summary>
    /// True only while this wrapper is responsible for deleting the native object; Dispose sets it
    /// to false before deleting, so the object is deleted at most once.
    /// </summary>
    private bool swigCMemOwnDerived;

    /// <summary>
    /// The base class receives the pointer after it passes through the upcast call, and always with
    /// ownership true, while this class stores the raw pointer and the caller's cMemoryOwn flag;
    /// each level then disposes its own handle.
    /// </summary>
    internal GraphicPropertiesEditor(global::System.IntPtr cPtr, bool cMemoryOwn) : base(WordBEDotNetPINVOKE.GraphicPropertiesEditor_SWIGSmartPtrUpcast(cPtr), true) {
      swigCMemOwnDerived = cMemoryOwn;
      swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
    }

    /// <summary>
    /// Lets callers pass a null wrapper straight into a native call: null maps to a handle with a
    /// zero pointer instead of throwing NullReferenceException.
    /// </summary>
    internal static global::System.Runtime.InteropServices.HandleRef getCPtr(GraphicPropertiesEditor obj) {
      return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
    }

    /// <summary>
    /// The finalizer reuses Dispose; because Dispose clears the handle and the ownership flag,
    /// running both the finalizer and an explicit Dispose does not delete the native object twice.
    /// </summary>
    ~GraphicPropertiesEditor() {
      Dispose();
    }

    /// <summary>
    /// Locks on the instance so that two threads, or a thread and the finalizer, cannot both see a
    /// nonzero handle and both reach the delete call.
    /// </summary>
    public override void Dispose() {
      lock(this) {
        if(swigCPtr.Handle != global::System.IntPtr.Zero) {
          if (swigCMemOwnDerived) {
            // Cleared before the native delete, so if the delete throws, a later Dispose will not
            // try to delete again.
            swigCMemOwnDerived = false;
            WordBEDotNetPINVOKE.delete_GraphicPropertiesEditor(swigCPtr);
          }
          // The handle is reset even when this wrapper does not own the native object, so later
          // calls see a zero pointer and no longer point at memory that someone else may free.
          swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
        }
        // After an explicit Dispose the finalizer no longer needs to run; when the finalizer
        // itself called Dispose, this call has no further effect.
        global::System.GC.SuppressFinalize(this);
        // Called inside the lock and after this level's cleanup, so the base class releases its
        // upcast pointer only after the derived pointer is cleared.
        base.Dispose();
      }
    }

    /// <summary>
    /// Each read makes a new non-owning GraphicWrapType around the native value. Two reads
    /// therefore return different managed objects, so comparing them with reference equality does
    /// not match, and disposing one of them does not free the native value.
    /// </summary>
    public static GraphicWrapType WrapTypeInlineWithText {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeInlineWithText_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        // The pending check runs after the wrapper is built; if the native getter recorded an
        // error, that wrapper is dropped and the exception is thrown in its place.
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pattern as WrapTypeInlineWithText: a fresh non-owning wrapper on each read, or null
    /// when the native getter returns a zero pointer.
    /// </summary>
    public static GraphicWrapType WrapTypeSquare {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeSquare_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pattern as the other static wrap types; the getter takes no editor handle, so it can be
    /// read before any editor exists.
    /// </summary>
    public static GraphicWrapType WrapTypeTight {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeTight_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Static getter like the others; it calls no instance state and needs no Dispose.
    /// </summary>
    public static GraphicWrapType WrapTypeThrough {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeThrough_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Static getter like the others, with null for a zero pointer.
    /// </summary>
    public static GraphicWrapType WrapTypeTopAndBottom {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeTopAndBottom_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Static getter like the others; the returned object does not free the native value it points
    /// at.
    /// </summary>
    public static GraphicWrapType WrapTypeBehind {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeBehind_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Last of the static wrap-type getters; it uses the same null and pending-exception handling
    /// as the rest.
    /// </summary>
    public static GraphicWrapType WrapTypeOnTop {
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_WrapTypeOnTop_get();
        GraphicWrapType ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The setter passes only the native pointer taken from value, so what happens to the native
    /// property depends on the native setter. The getter returns a non-owning view, which relies on
    /// the native editor keeping that property object alive.
    /// </summary>
    public TDTextPositionOptionalRangedProperty textPositionProperty {
      set {
        // getCPtr is applied to value before the call; the managed wrapper passed in keeps its own
        // ownership and lifetime.
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_textPositionProperty_set(swigCPtr, TDTextPositionOptionalRangedProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        // Reads use swigCPtr directly; after Dispose that is a zero pointer, and it is sent to the
        // native getter unchanged.
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_textPositionProperty_get(swigCPtr);
        TDTextPositionOptionalRangedProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new TDTextPositionOptionalRangedProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The property type here has no members of its own in this class; it is only carried as a
    /// pointer between the setter and getter calls.
    /// </summary>
    public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t originPointInPageProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_originPointInPageProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_originPointInPageProperty_get(swigCPtr);
        // A zero pointer from the native side is reported as null, not as a wrapper around a null
        // pointer.
        SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Horizontal and vertical positions share one property type, so a value read from one can be
    /// passed to the other's setter without conversion.
    /// </summary>
    public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t positionXProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_positionXProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_positionXProperty_get(swigCPtr);
        SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same forwarding as positionXProperty but through the Y entry points.
    /// </summary>
    public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t positionYProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_positionYProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_positionYProperty_get(swigCPtr);
        SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The flip and other boolean flags all use BoolOptionalProperty; each getter returns its own
    /// non-owning wrapper.
    /// </summary>
    public BoolOptionalProperty flipXProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_flipXProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_flipXProperty_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pattern as flipXProperty, using the Y entry points.
    /// </summary>
    public BoolOptionalProperty flipYProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_flipYProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_flipYProperty_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Width and height share the GraphicSize type and follow the same get and set pattern.
    /// </summary>
    public GraphicSize graphicWidthProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicWidthProperty_set(swigCPtr, GraphicSize.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicWidthProperty_get(swigCPtr);
        GraphicSize ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicSize(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pattern as graphicWidthProperty, through the height entry points.
    /// </summary>
    public GraphicSize graphicHeightProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicHeightProperty_set(swigCPtr, GraphicSize.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicHeightProperty_get(swigCPtr);
        GraphicSize ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicSize(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The unit is radians, as the member name states; this class does no conversion and passes the
    /// FloatOptionalProperty pointer through unchanged.
    /// </summary>
    public FloatOptionalProperty rotationInRadiansProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_rotationInRadiansProperty_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_rotationInRadiansProperty_get(swigCPtr);
        FloatOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Forwarded like the other boolean properties; this class does not link it to the width and
    /// height properties.
    /// </summary>
    public BoolOptionalProperty lockAspectRatioProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lockAspectRatioProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lockAspectRatioProperty_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Boolean property forwarded by pointer; its effect on sizing is decided on the native side.
    /// </summary>
    public BoolOptionalProperty relativeToOriginalSizeProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_relativeToOriginalSizeProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_relativeToOriginalSizeProperty_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Boolean property forwarded by pointer, following the same pending-exception pattern.
    /// </summary>
    public BoolOptionalProperty sizeShapeToFitTextProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_sizeShapeToFitTextProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_sizeShapeToFitTextProperty_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Holds the editor's wrap-type setting, while the static getters above supply the individual
    /// wrap-type values.
    /// </summary>
    public WrapTypeProperty wrapTypeProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_wrapTypeProperty_set(swigCPtr, WrapTypeProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_wrapTypeProperty_get(swigCPtr);
        WrapTypeProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new WrapTypeProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Alignment properties follow the same non-owning get and pointer-passing set pattern.
    /// </summary>
    public GraphicHorizontalAlignmentProperty graphicHorizontalAlignmentProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicHorizontalAlignmentProperty_set(swigCPtr, GraphicHorizontalAlignmentProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicHorizontalAlignmentProperty_get(swigCPtr);
        GraphicHorizontalAlignmentProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicHorizontalAlignmentProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Vertical counterpart of graphicHorizontalAlignmentProperty.
    /// </summary>
    public GraphicVerticalAlignmentProperty graphicVerticalAlignmentProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicVerticalAlignmentProperty_set(swigCPtr, GraphicVerticalAlignmentProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_graphicVerticalAlignmentProperty_get(swigCPtr);
        GraphicVerticalAlignmentProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new GraphicVerticalAlignmentProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The fill and line flags have their own boolean properties, separate from the color
    /// properties that follow them.
    /// </summary>
    public BoolOptionalProperty hasFill {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_hasFill_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_hasFill_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Fill and line colors share EditColorOptionalProperty and follow the same forwarding pattern.
    /// </summary>
    public EditColorOptionalProperty fillColorProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_fillColorProperty_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_fillColorProperty_get(swigCPtr);
        EditColorOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Boolean flag for the outline, forwarded like hasFill.
    /// </summary>
    public BoolOptionalProperty hasLine {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_hasLine_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_hasLine_get(swigCPtr);
        BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Outline color, forwarded like fillColorProperty.
    /// </summary>
    public EditColorOptionalProperty lineColorProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineColorProperty_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineColorProperty_get(swigCPtr);
        EditColorOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Float value in points, as the member name states; this class does no unit conversion.
    /// </summary>
    public FloatOptionalProperty lineWidthPointsProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineWidthPointsProperty_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineWidthPointsProperty_get(swigCPtr);
        FloatOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Dash style, forwarded by pointer like the other property objects.
    /// </summary>
    public LineDashTypeProperty lineDashingProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineDashingProperty_set(swigCPtr, LineDashTypeProperty.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineDashingProperty_get(swigCPtr);
        LineDashTypeProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new LineDashTypeProperty(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// The start and end arrows share the ArrowStyle type, so a value read from one end can be
    /// passed to the other end's setter.
    /// </summary>
    public ArrowStyle lineStartArrowProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineStartArrowProperty_set(swigCPtr, ArrowStyle.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineStartArrowProperty_get(swigCPtr);
        ArrowStyle ret = (cPtr == global::System.IntPtr.Zero) ? null : new ArrowStyle(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Same pattern as lineStartArrowProperty, using the end entry points.
    /// </summary>
    public ArrowStyle lineEndArrowProperty {
      set {
        WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineEndArrowProperty_set(swigCPtr, ArrowStyle.getCPtr(value));
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      } 
      get {
        global::System.IntPtr cPtr = WordBEDotNetPINVOKE.GraphicPropertiesEditor_lineEndArrowProperty_get(swigCPtr);
        ArrowStyle ret = (cPtr == global::System.IntPtr.Zero) ? null : new ArrowStyle(cPtr, false);
        if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
        return ret;
      } 
    }

    /// <summary>
    /// Overrides the base query so that the result comes from the native graphic editor's own entry
    /// point.
    /// </summary>
    public override bool isChanged() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isChanged(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Overrides the base reset and forwards it to the native editor; no managed state is cleared,
    /// and earlier wrappers returned by the getters are left as they are.
    /// </summary>
    public override void resetProperties() {
      WordBEDotNetPINVOKE.GraphicPropertiesEditor_resetProperties(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Single bits from 1 to 8192 name individual property groups, and the larger members are
    /// unions of them: graphicEditControlRelated 31 is originPoint through lockProperties
    /// (1+2+4+8+16), sizeRelated 63 adds originalSize 32, layoutRelated 448 is 64+128+256,
    /// colorAndLineRelated 15872 is 512 through 8192, and all 16383 sets all fourteen bits.
    /// </summary>
    public enum GraphicPropertiesFlags {
      none = 0,
      originPoint = 1,
      flip = 2,
      size = 4,
      rotation = 8,
      lockProperties = 16,
      originalSize = 32,
      graphicEditControlRelated = 31,
      sizeRelated = 63,
      wrapType = 64,
      horizontalAlignment = 128,
      verticalAlignment = 256,
      layoutRelated = 448,
      fillColor = 512,
      lineColor = 1024,
      lineWidth = 2048,
      lineDashing = 4096,
      lineArrows = 8192,
      colorAndLineRelated = 15872,
      /// <summary>
      /// 8128 equals layoutRelated 448 plus fillColor, lineColor, lineWidth and lineDashing
      /// (512+1024+2048+4096), so it leaves out lineArrows and every bit below wrapType.
      /// </summary>
      formatPainterRelated = 8128,
      /// <summary>
      /// The enum has no Flags attribute, so ToString of a combination that matches no named value
      /// prints the number instead of the member names.
      /// </summary>
      all = 16383,
    }

    /// <summary>
    /// Virtual, so a subclass can override it; the base version passes the view's native pointer,
    /// or a zero pointer when editorView is null, to the native editor.
    /// </summary>
    public virtual void finishUpdate(EditorView editorView) {
      WordBEDotNetPINVOKE.GraphicPropertiesEditor_finishUpdate(swigCPtr, EditorView.getCPtr(editorView));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// This query and the ones after it return only the native result; the pending check runs
    /// first, so if the native call recorded an error, the method throws and returns no value.
    /// </summary>
    public bool isSelectedShapeLine() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isSelectedShapeLine(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Boolean query about the current selection, forwarded like isSelectedShapeLine.
    /// </summary>
    public bool isSelectedGraphicSimpleShape() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isSelectedGraphicSimpleShape(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Boolean selection query with the same forwarding and pending-exception check.
    /// </summary>
    public bool isSelectedGraphicSingleShape() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isSelectedGraphicSingleShape(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Boolean selection query with the same pattern.
    /// </summary>
    public bool isSelectedGraphicGroup() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isSelectedGraphicGroup(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Boolean selection query with the same pattern.
    /// </summary>
    public bool isSelectedGraphicInMainText() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_isSelectedGraphicInMainText(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Boolean query about the selected graphic, forwarded with the same pattern.
    /// </summary>
    public bool selectedGraphicHasImage() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_selectedGraphicHasImage(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Capability query forwarded to the native editor; this class does not check it before the
    /// hasLine or line setters run.
    /// </summary>
    public bool canHaveLine() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_canHaveLine(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// Capability query forwarded to the native editor; this class does not check it before the
    /// fill setters run.
    /// </summary>
    public bool canHaveFill() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_canHaveFill(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

    /// <summary>
    /// The int is passed to the native editor unchanged, with no range check on the managed side.
    /// </summary>
    public void setPageStartPosition(int arg0) {
      WordBEDotNetPINVOKE.GraphicPropertiesEditor_setPageStartPosition(swigCPtr, arg0);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    }

    /// <summary>
    /// Boolean query over the whole selection, forwarded with the same pending-exception check as
    /// the other queries.
    /// </summary>
    public bool areAllSelectedShapesVisuallyPictures() {
      bool ret = WordBEDotNetPINVOKE.GraphicPropertiesEditor_areAllSelectedShapesVisuallyPictures(swigCPtr);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    }

}

}
