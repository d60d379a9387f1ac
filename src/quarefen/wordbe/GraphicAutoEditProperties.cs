/*
 * Wraps a native graphic-properties object in a managed class: each instance holds a handle to
 * native memory and a flag that says whether it must free that memory. Every property and method
 * passes the handle to a matching entry point in WordBEDotNetPINVOKE. Right after each call it
 * checks the pending-exception slot and rethrows anything the native side queued, so native errors
 * reach the managed caller at the call site. Object-valued getters return new wrappers marked as
 * not owning their pointer, setters pass in the wrapped handle of the value, and the query methods
 * return plain bool or int results. Within this class native memory is deleted only in Dispose,
 * which the finalizer also reaches, and only while the ownership flag is set.
 */
namespace quarefen.wordbe {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Implements IDisposable so callers can release the native object when they choose instead of
/// waiting for the finalizer. Each instance tracks ownership on its own, so two instances that both
/// own the same native pointer would each call delete.
/// </summary>
public class GraphicAutoEditProperties : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. HandleRef keeps the managed wrapper reachable for the
  /// length of each P/Invoke call that receives it, so the finalizer cannot run in the middle of a
  /// call. It is reset to a zero handle once the object is disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this instance is responsible for deleting the native object. Dispose clears it
  /// before deleting, so the delete runs at most once per instance. It is protected, so subclasses
  /// can read or change ownership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer. Pass true for cMemoryOwn only when this wrapper should
  /// delete the object on Dispose. The getters below pass false because they hand out pointers this
  /// wrapper does not own.
  /// </summary>
  public GraphicAutoEditProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gets the handle to pass to native calls. A null wrapper maps to a zero handle instead of
  /// throwing, so setters, finishUpdate and the constructor forward null arguments as zero
  /// pointers.
  /// </summary>
  public static HandleRef getCPtr(GraphicAutoEditProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// The finalizer reuses Dispose, so an owned native object is still deleted if the caller never
  /// disposes the wrapper. It runs on the finalizer thread, so Dispose must not rely on
  /// caller-thread state.
  /// </summary>
  ~GraphicAutoEditProperties() {
    Dispose();
  }

  /// <summary>
  /// Virtual so a subclass can extend cleanup. Repeat calls are harmless. For an owned wrapper, the
  /// first call deletes the native object and zeroes the handle; the second call sees the zero
  /// handle and only repeats SuppressFinalize.
  /// </summary>
  public virtual void Dispose() {
    // Locking on the instance serializes concurrent Dispose calls, so two threads cannot both pass
    // the handle check and delete twice.
    lock(this) {
      // A zero handle means the object was already disposed or never had a pointer, so no native
      // work is done.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete call, so a later Dispose will not try the delete again even
          // if this one fails partway.
          swigCMemOwn = false;
          // Runs only for owned pointers. Wrappers created with ownership false skip this and
          // leave the native object alone.
          WordBEDotNetPINVOKE.delete_GraphicAutoEditProperties(swigCPtr);
        }
        // Zeroed whether or not the object was owned, so after Dispose this wrapper no longer
        // refers to native memory. Any later member call passes a zero handle to the native side.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Outside the handle check, so the finalizer is suppressed even when the handle was already
      // zero.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Creates a new native object from the editor view, a flags integer and the continue flag, then
  /// chains to the adopting constructor with ownership true, so this wrapper will delete it. A null
  /// editorView is forwarded through EditorView.getCPtr as a zero handle.
  /// </summary>
  public GraphicAutoEditProperties(EditorView editorView, int graphicPropertiesFlags, bool continuesEditGraphic) : this(WordBEDotNetPINVOKE.new_GraphicAutoEditProperties(EditorView.getCPtr(editorView), graphicPropertiesFlags, continuesEditGraphic), true) {
    // When this check runs, the chained constructor has already stored the pointer. If the native
    // side queued an exception, it is thrown here and the caller gets no reference to the wrapper,
    // so release of its native object is left to the finalizer.
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the underlying GraphicPropertiesEditor, or null when the native call yields a zero
  /// pointer. Unlike every property getter in this class, it passes true as the ownership flag.
  /// Each call builds a new wrapper object.
  /// </summary>
  public GraphicPropertiesEditor __deref__() {
    IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties___deref__(swigCPtr);
    GraphicPropertiesEditor ret = (cPtr == IntPtr.Zero) ? null : new GraphicPropertiesEditor(cPtr, true);
    // Checked after the wrapper is built. If an exception is pending, the new wrapper is dropped
    // without being returned.
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The two overloads call two separate native entry points. Passing the flag explicitly goes
  /// through the first entry point.
  /// </summary>
  public void forceAmmdnedLastCommand(bool forceAmmend) {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_forceAmmdnedLastCommand__SWIG_0(swigCPtr, forceAmmend);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// No default value is supplied from C#; the parameterless entry point decides on the native side
  /// what happens when no flag is given.
  /// </summary>
  public void forceAmmdnedLastCommand() {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_forceAmmdnedLastCommand__SWIG_1(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Seven read-only getters expose wrap-type values. Each call asks the native side again and
  /// wraps the result without ownership, returning null for a zero pointer. Every non-null result
  /// is a new wrapper, so comparing two results by reference gives false even when they hold the
  /// same native pointer.
  /// </summary>
  public GraphicWrapType WrapTypeInlineWithText {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeInlineWithText_get(swigCPtr);
      // Ownership false: in this wrapper pattern that means disposing the returned object does not
      // delete what it points to.
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same pattern as WrapTypeInlineWithText: no setter, and a fresh non-owning wrapper on every
  /// read.
  /// </summary>
  public GraphicWrapType WrapTypeSquare {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeSquare_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, non-owning, and null when the native getter returns a zero pointer.
  /// </summary>
  public GraphicWrapType WrapTypeTight {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeTight_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, non-owning, and null when the native getter returns a zero pointer.
  /// </summary>
  public GraphicWrapType WrapTypeThrough {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeThrough_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, non-owning, and null when the native getter returns a zero pointer.
  /// </summary>
  public GraphicWrapType WrapTypeTopAndBottom {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeTopAndBottom_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-only, non-owning, and null when the native getter returns a zero pointer.
  /// </summary>
  public GraphicWrapType WrapTypeBehind {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeBehind_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The last of the seven wrap-type getters. Like the others, it rebuilds its wrapper on each
  /// access, so cache the result if it is read in a loop.
  /// </summary>
  public GraphicWrapType WrapTypeOnTop {
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_WrapTypeOnTop_get(swigCPtr);
      GraphicWrapType ret = (cPtr == IntPtr.Zero) ? null : new GraphicWrapType(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Every read-write property from here on shares one pattern. The setter passes the value's
  /// handle to the native setter, and a null value becomes a zero handle. The getter wraps the
  /// returned pointer without ownership. The setter keeps no managed reference to value, so what
  /// becomes of the native object afterwards is up to the native setter.
  /// </summary>
  public TDTextPositionOptionalRangedProperty textPositionProperty {
    set {
      // The pending-exception check follows the native call, so a rejected value surfaces as an
      // exception from the assignment itself.
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_textPositionProperty_set(swigCPtr, TDTextPositionOptionalRangedProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_textPositionProperty_get(swigCPtr);
      TDTextPositionOptionalRangedProperty ret = (cPtr == IntPtr.Zero) ? null : new TDTextPositionOptionalRangedProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The property types of originPointInPageProperty, positionXProperty and positionYProperty are
  /// opaque pointer wrappers. This class only moves their handles across and never reads their
  /// contents.
  /// </summary>
  public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t originPointInPageProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_originPointInPageProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_originPointInPageProperty_get(swigCPtr);
      // A zero pointer gives null, otherwise a new non-owning opaque wrapper.
      SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__msw_pointT_quarefen__Twips_t_t(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Shares its opaque wrapper type with positionYProperty, so a value read from one can be
  /// assigned to the other without conversion.
  /// </summary>
  public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t positionXProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_positionXProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_positionXProperty_get(swigCPtr);
      SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same opaque type and same get/set pattern as positionXProperty.
  /// </summary>
  public SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t positionYProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_positionYProperty_set(swigCPtr, SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_positionYProperty_get(swigCPtr);
      SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_quarefen__word__optional_propertyT_quarefen__word__GraphicPosition_t(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Reading flipXProperty twice yields two separate non-owning wrappers over whatever the native
  /// getter returns.
  /// </summary>
  public BoolOptionalProperty flipXProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_flipXProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_flipXProperty_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same BoolOptionalProperty pattern as flipXProperty.
  /// </summary>
  public BoolOptionalProperty flipYProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_flipYProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_flipYProperty_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// graphicWidthProperty and graphicHeightProperty share the GraphicSize wrapper type and the same
  /// get/set pattern.
  /// </summary>
  public GraphicSize graphicWidthProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicWidthProperty_set(swigCPtr, GraphicSize.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicWidthProperty_get(swigCPtr);
      GraphicSize ret = (cPtr == IntPtr.Zero) ? null : new GraphicSize(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Assigning null passes a zero handle to the native setter.
  /// </summary>
  public GraphicSize graphicHeightProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicHeightProperty_set(swigCPtr, GraphicSize.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicHeightProperty_get(swigCPtr);
      GraphicSize ret = (cPtr == IntPtr.Zero) ? null : new GraphicSize(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// FloatOptionalProperty wrapper. The managed side does no unit conversion or range check on the
  /// value.
  /// </summary>
  public FloatOptionalProperty rotationInRadiansProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_rotationInRadiansProperty_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_rotationInRadiansProperty_get(swigCPtr);
      FloatOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// BoolOptionalProperty, same non-owning get and handle-passing set as the flip properties.
  /// </summary>
  public BoolOptionalProperty lockAspectRatioProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lockAspectRatioProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lockAspectRatioProperty_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// BoolOptionalProperty, same get/set pattern.
  /// </summary>
  public BoolOptionalProperty relativeToOriginalSizeProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_relativeToOriginalSizeProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_relativeToOriginalSizeProperty_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// BoolOptionalProperty, same get/set pattern.
  /// </summary>
  public BoolOptionalProperty sizeShapeToFitTextProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_sizeShapeToFitTextProperty_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_sizeShapeToFitTextProperty_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Read-write wrap-type property, separate from the seven read-only WrapType getters above. Those
  /// return GraphicWrapType wrappers, while this one uses WrapTypeProperty.
  /// </summary>
  public WrapTypeProperty wrapTypeProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_wrapTypeProperty_set(swigCPtr, WrapTypeProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_wrapTypeProperty_get(swigCPtr);
      WrapTypeProperty ret = (cPtr == IntPtr.Zero) ? null : new WrapTypeProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Horizontal and vertical alignment each have their own property wrapper type. The two cannot be
  /// swapped as they can for positionX and positionY.
  /// </summary>
  public GraphicHorizontalAlignmentProperty graphicHorizontalAlignmentProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicHorizontalAlignmentProperty_set(swigCPtr, GraphicHorizontalAlignmentProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicHorizontalAlignmentProperty_get(swigCPtr);
      GraphicHorizontalAlignmentProperty ret = (cPtr == IntPtr.Zero) ? null : new GraphicHorizontalAlignmentProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same get/set pattern as the horizontal alignment property.
  /// </summary>
  public GraphicVerticalAlignmentProperty graphicVerticalAlignmentProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicVerticalAlignmentProperty_set(swigCPtr, GraphicVerticalAlignmentProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_graphicVerticalAlignmentProperty_get(swigCPtr);
      GraphicVerticalAlignmentProperty ret = (cPtr == IntPtr.Zero) ? null : new GraphicVerticalAlignmentProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// hasFill and hasLine lack the Property suffix but follow the same get/set pattern with
  /// BoolOptionalProperty.
  /// </summary>
  public BoolOptionalProperty hasFill {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_hasFill_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_hasFill_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// fillColorProperty and lineColorProperty share EditColorOptionalProperty. Each read returns a
  /// new non-owning wrapper.
  /// </summary>
  public EditColorOptionalProperty fillColorProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_fillColorProperty_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_fillColorProperty_get(swigCPtr);
      EditColorOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same BoolOptionalProperty pattern as hasFill.
  /// </summary>
  public BoolOptionalProperty hasLine {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_hasLine_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_hasLine_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same EditColorOptionalProperty pattern as fillColorProperty.
  /// </summary>
  public EditColorOptionalProperty lineColorProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineColorProperty_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineColorProperty_get(swigCPtr);
      EditColorOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// FloatOptionalProperty. No unit conversion is done on this side.
  /// </summary>
  public FloatOptionalProperty lineWidthPointsProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineWidthPointsProperty_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineWidthPointsProperty_get(swigCPtr);
      FloatOptionalProperty ret = (cPtr == IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// LineDashTypeProperty wrapper with the usual non-owning getter.
  /// </summary>
  public LineDashTypeProperty lineDashingProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineDashingProperty_set(swigCPtr, LineDashTypeProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineDashingProperty_get(swigCPtr);
      LineDashTypeProperty ret = (cPtr == IntPtr.Zero) ? null : new LineDashTypeProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// lineStartArrowProperty and lineEndArrowProperty share the ArrowStyle wrapper type. A value
  /// read from one can be assigned to the other, and only its handle is passed.
  /// </summary>
  public ArrowStyle lineStartArrowProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineStartArrowProperty_set(swigCPtr, ArrowStyle.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineStartArrowProperty_get(swigCPtr);
      ArrowStyle ret = (cPtr == IntPtr.Zero) ? null : new ArrowStyle(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Same ArrowStyle pattern as lineStartArrowProperty.
  /// </summary>
  public ArrowStyle lineEndArrowProperty {
    set {
      WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineEndArrowProperty_set(swigCPtr, ArrowStyle.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      IntPtr cPtr = WordBEDotNetPINVOKE.GraphicAutoEditProperties_lineEndArrowProperty_get(swigCPtr);
      ArrowStyle ret = (cPtr == IntPtr.Zero) ? null : new ArrowStyle(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Plain native query. Like the other bool methods below, its result is fetched on every call and
  /// not cached in this wrapper.
  /// </summary>
  public bool isChanged() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isChanged(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// No return value. Failures show up only through the pending-exception check.
  /// </summary>
  public void resetProperties() {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_resetProperties(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes an EditorView as the constructor does, and forwards a null view as a zero handle.
  /// </summary>
  public void finishUpdate(EditorView editorView) {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_finishUpdate(swigCPtr, EditorView.getCPtr(editorView));
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each selection query below is a single native call that returns bool, followed by the
  /// pending-exception check before the value is returned.
  /// </summary>
  public bool isSelectedShapeLine() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isSelectedShapeLine(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as isSelectedShapeLine.
  /// </summary>
  public bool isSelectedGraphicSimpleShape() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isSelectedGraphicSimpleShape(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as isSelectedShapeLine.
  /// </summary>
  public bool isSelectedGraphicSingleShape() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isSelectedGraphicSingleShape(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as isSelectedShapeLine.
  /// </summary>
  public bool isSelectedGraphicGroup() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isSelectedGraphicGroup(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as isSelectedShapeLine.
  /// </summary>
  public bool isSelectedGraphicInMainText() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_isSelectedGraphicInMainText(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as isSelectedShapeLine.
  /// </summary>
  public bool selectedGraphicHasImage() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_selectedGraphicHasImage(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// canHaveLine and canHaveFill are separate native queries; neither reads hasLine or hasFill on
  /// the managed side.
  /// </summary>
  public bool canHaveLine() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_canHaveLine(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same pattern as canHaveLine.
  /// </summary>
  public bool canHaveFill() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_canHaveFill(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The int is passed through unchanged, with no range check on the managed side.
  /// </summary>
  public void setPageStartPosition(int arg0) {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_setPageStartPosition(swigCPtr, arg0);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Same single-call bool pattern as the selection queries above.
  /// </summary>
  public bool areAllSelectedShapesVisuallyPictures() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_areAllSelectedShapesVisuallyPictures(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same single-call bool pattern as the selection queries above.
  /// </summary>
  public bool onlyStartPosProperties() {
    bool ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_onlyStartPosProperties(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The string is marshalled by the P/Invoke declaration. The document is passed as the handle of
  /// its opaque shared-pointer wrapper, and a null wordDocument becomes a zero handle.
  /// </summary>
  public void saveChangesToDefaults(string defaultsFile, SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t wordDocument) {
    WordBEDotNetPINVOKE.GraphicAutoEditProperties_saveChangesToDefaults(swigCPtr, defaultsFile, SWIGTYPE_p_boost__shared_ptrT_quarefen__IWordDocument_t.getCPtr(wordDocument));
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Converts in one direction with a single native call, ints in and out, and no range check on
  /// this side.
  /// </summary>
  public int convertHighlightIndexToColor(int colorIndex) {
    int ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_convertHighlightIndexToColor(swigCPtr, colorIndex);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The reverse of convertHighlightIndexToColor, also one native call with ints in and out.
  /// Nothing here checks that one conversion undoes the other.
  /// </summary>
  public int convertColorToHighlightIndex(int color) {
    int ret = WordBEDotNetPINVOKE.GraphicAutoEditProperties_convertColorToHighlightIndex(swigCPtr, color);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

}
