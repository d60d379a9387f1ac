/*
 * Wraps a native span-properties editor in a managed class so .NET code can read and write its
 * formatting values through P/Invoke calls in WordBEDotNetPINVOKE. Every member forwards to a
 * native entry point with swigCPtr as the target, then checks SWIGPendingException and rethrows
 * any error the native call recorded. Property getters turn returned native pointers into
 * non-owning wrapper objects, or null for a zero pointer, and setters pass the wrapped pointer of
 * the supplied value. Lifetime is tracked at two levels: this class holds its own handle and
 * ownership flag, and the base class gets a separately upcast handle, so Dispose tears down the
 * derived state first and then the base.
 */
namespace quarefen.wordbe {
/// <summary>
/// The constructor is internal, so code outside the assembly cannot call new on this class; clone
/// is the public member here that yields a new instance.
/// </summary>
public class SpanPropertiesEditor : PropertiesEditorBase {
  /// <summary>
  /// Native pointer to the editor as this class addresses it, wrapped in a HandleRef tied to this
  /// object; Dispose sets it to a zero handle, and later Dispose calls use that to skip deletion.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True only while this wrapper is responsible for deleting the native editor through
  /// delete_SpanPropertiesEditor; it is kept apart from whatever ownership the base class holds for
  /// its upcast handle.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives the pointer converted by SpanPropertiesEditor_SWIGSmartPtrUpcast with
  /// ownership true, whatever cMemoryOwn says; only this level's deletion depends on cMemoryOwn.
  /// For example, clone passes true, so both levels release their handles on Dispose, while a
  /// caller passing false makes Dispose skip delete_SpanPropertiesEditor here but still run
  /// base.Dispose.
  /// </summary>
  internal SpanPropertiesEditor(global::System.IntPtr cPtr, bool cMemoryOwn) : base(WordBEDotNetPINVOKE.SpanPropertiesEditor_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    // HandleRef pairs the pointer with this wrapper, so the wrapper stays reachable, and its
    // finalizer cannot run, while a P/Invoke call that uses the handle is in progress.
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Gives native calls the raw handle of a wrapper; a null wrapper maps to a zero pointer instead
  /// of throwing, and that is how null reaches the native side wherever this type is passed as an
  /// argument.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(SpanPropertiesEditor obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization; it then frees
  /// the native editor along the same path as an explicit Dispose.
  /// </summary>
  ~SpanPropertiesEditor() {
    Dispose();
  }

  public override void Dispose() {
    // Locking on the instance serializes concurrent Dispose calls, including one from the
    // finalizer thread, so the ownership check and the deletion happen at most once.
    lock(this) {
      // A zero handle means this level was already torn down, so on a repeat call only the
      // finalizer suppression and the base call run again.
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          // The flag is cleared before the native delete, so a repeated or reentrant Dispose
          // cannot delete the same editor twice.
          swigCMemOwnDerived = false;
          WordBEDotNetPINVOKE.delete_SpanPropertiesEditor(swigCPtr);
        }
        // The handle is zeroed even when this wrapper did not own the memory, so after Dispose the
        // wrapper no longer refers to the native object and the outer check skips this block on
        // later calls.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // Finalization is suppressed on every call, so an explicitly disposed wrapper never reaches
      // the finalizer.
      global::System.GC.SuppressFinalize(this);
      // The base releases its own upcast handle after the derived handle is cleared; because this
      // runs inside the same lock, other threads locking on this instance see the whole teardown
      // as one step.
      base.Dispose();
    }
  }

  /// <summary>
  /// Each property has the same shape: the setter hands the value's native pointer to a dedicated
  /// native setter, and the getter wraps the pointer that its dedicated native getter returns.
  /// </summary>
  public BoolOptionalProperty bold {
    set {
      // Assigning null passes a zero pointer through getCPtr; the native setter decides how that
      // is handled.
      WordBEDotNetPINVOKE.SpanPropertiesEditor_bold_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      // Native failures are not returned directly; they are stored as a pending exception and
      // rethrown here, so a failing set surfaces as a managed exception after the native call has
      // returned.
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_bold_get(swigCPtr);
      // A zero pointer becomes null; otherwise a new wrapper is built with ownership false, so
      // disposing or finalizing the returned object never deletes the native value it points to.
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      // The check runs after the wrapper is built; if an exception is pending, the new wrapper is
      // dropped and, since it owns nothing, frees nothing.
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// Every read creates a fresh wrapper, so two non-null reads of italic are never reference-equal
  /// even when they point at the same native value.
  /// </summary>
  public BoolOptionalProperty italic {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_italic_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_italic_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// underline takes an IntOptionalProperty, so its value is an integer rather than a flag; the
  /// meaning of each number is decided outside this class.
  /// </summary>
  public IntOptionalProperty underline {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_underline_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_underline_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// underlineColor and underlineColor2 use different wrapper types, StringOptionalProperty and
  /// EditColorOptionalProperty, and separate native accessors; nothing in this class keeps the two
  /// in step.
  /// </summary>
  public StringOptionalProperty underlineColor {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_underlineColor_set(swigCPtr, StringOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_underlineColor_get(swigCPtr);
      StringOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditColorOptionalProperty underlineColor2 {
    set {
      // The EditColorOptionalProperty pointer goes to its own native setter, not to the one behind
      // underlineColor, so the two color properties are written independently.
      WordBEDotNetPINVOKE.SpanPropertiesEditor_underlineColor2_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_underlineColor2_get(swigCPtr);
      EditColorOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// singlestrikethrough and doublestrikethrough are independent properties here; no managed code
  /// clears one when the other is set.
  /// </summary>
  public BoolOptionalProperty singlestrikethrough {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_singlestrikethrough_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_singlestrikethrough_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty doublestrikethrough {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_doublestrikethrough_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_doublestrikethrough_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// superscript and subscript likewise have separate setters, and this class does not check
  /// against setting both.
  /// </summary>
  public BoolOptionalProperty superscript {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_superscript_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_superscript_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty subscript {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_subscript_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_subscript_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// decoration is an integer-valued optional property like underline and goes through its own
  /// native accessor pair.
  /// </summary>
  public IntOptionalProperty decoration {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_decoration_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_decoration_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The nonCs and cs groups of bold, italic and font size are separate native fields from bold,
  /// italic and fontSize; setting bold does not write nonCsBold or csBold through any managed path.
  /// </summary>
  public BoolOptionalProperty nonCsBold {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsBold_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsBold_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty nonCsItalic {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsItalic_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsItalic_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// nonCsFontSize, csFontSize and fontSize all use FloatOptionalProperty, each read through its
  /// own native getter and returned as a non-owning wrapper.
  /// </summary>
  public FloatOptionalProperty nonCsFontSize {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsFontSize_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_nonCsFontSize_get(swigCPtr);
      FloatOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty csBold {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_csBold_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_csBold_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty csItalic {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_csItalic_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_csItalic_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public FloatOptionalProperty csFontSize {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_csFontSize_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_csFontSize_get(swigCPtr);
      FloatOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// smallcaps and allcaps are separate flags with their own accessors; this class applies no rule
  /// between them.
  /// </summary>
  public BoolOptionalProperty smallcaps {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_smallcaps_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_smallcaps_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty allcaps {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_allcaps_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_allcaps_get(swigCPtr);
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public BoolOptionalProperty hidden {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_hidden_set(swigCPtr, BoolOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_hidden_get(swigCPtr);
      // A null result here means the native getter returned a zero pointer, not that the hidden
      // value is false.
      BoolOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoolOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// fontHighlight is carried as an IntOptionalProperty, unlike fontColor, which uses a
  /// string-based wrapper.
  /// </summary>
  public IntOptionalProperty fontHighlight {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontHighlight_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontHighlight_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// fontColor and fontColor2 mirror the underlineColor pair: one StringOptionalProperty, one
  /// EditColorOptionalProperty, each with its own native field.
  /// </summary>
  public StringOptionalProperty fontColor {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontColor_set(swigCPtr, StringOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontColor_get(swigCPtr);
      StringOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditColorOptionalProperty fontColor2 {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontColor2_set(swigCPtr, EditColorOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontColor2_get(swigCPtr);
      EditColorOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditColorOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public FloatOptionalProperty fontSize {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontSize_set(swigCPtr, FloatOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontSize_get(swigCPtr);
      FloatOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new FloatOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The getter always builds exactly an IntOptionalPropertyBase, so the runtime type of the result
  /// is never a more specific wrapper and a cast to any derived type fails at run time.
  /// </summary>
  public IntOptionalPropertyBase fontId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontId_set(swigCPtr, IntOptionalPropertyBase.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontId_get(swigCPtr);
      IntOptionalPropertyBase ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalPropertyBase(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// fontName is a StringOptionalProperty with its own native field, separate from the integer
  /// fontId above.
  /// </summary>
  public StringOptionalProperty fontName {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_fontName_set(swigCPtr, StringOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_fontName_get(swigCPtr);
      StringOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new StringOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// editFont and the four variants below all use EditFontOptionalProperty with separate native
  /// accessors; writing editFont does not update latinEditFont, eaEditFont, csEditFont or
  /// symbolEditFont from managed code.
  /// </summary>
  public EditFontOptionalProperty editFont {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_editFont_set(swigCPtr, EditFontOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_editFont_get(swigCPtr);
      EditFontOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditFontOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditFontOptionalProperty latinEditFont {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_latinEditFont_set(swigCPtr, EditFontOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_latinEditFont_get(swigCPtr);
      EditFontOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditFontOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditFontOptionalProperty eaEditFont {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_eaEditFont_set(swigCPtr, EditFontOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_eaEditFont_get(swigCPtr);
      EditFontOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditFontOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditFontOptionalProperty csEditFont {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_csEditFont_set(swigCPtr, EditFontOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_csEditFont_get(swigCPtr);
      // As with every other getter, the wrapper does not own the font value, so disposing it
      // leaves the editor's native data in place.
      EditFontOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditFontOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public EditFontOptionalProperty symbolEditFont {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_symbolEditFont_set(swigCPtr, EditFontOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_symbolEditFont_get(swigCPtr);
      EditFontOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new EditFontOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// latinFontId, eaFontId, csFontId and symbolFontId share the IntOptionalPropertyBase typing of
  /// fontId, so their getters also return exactly that base type.
  /// </summary>
  public IntOptionalPropertyBase latinFontId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_latinFontId_set(swigCPtr, IntOptionalPropertyBase.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_latinFontId_get(swigCPtr);
      IntOptionalPropertyBase ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalPropertyBase(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalPropertyBase eaFontId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_eaFontId_set(swigCPtr, IntOptionalPropertyBase.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_eaFontId_get(swigCPtr);
      IntOptionalPropertyBase ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalPropertyBase(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalPropertyBase csFontId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_csFontId_set(swigCPtr, IntOptionalPropertyBase.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_csFontId_get(swigCPtr);
      IntOptionalPropertyBase ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalPropertyBase(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalPropertyBase symbolFontId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_symbolFontId_set(swigCPtr, IntOptionalPropertyBase.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_symbolFontId_get(swigCPtr);
      IntOptionalPropertyBase ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalPropertyBase(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// styleId is typed as IntOptionalProperty rather than the base type used by the font ids, so its
  /// getter returns that more specific wrapper.
  /// </summary>
  public IntOptionalProperty styleId {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_styleId_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_styleId_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// characterSpacing and characterScale values go to the native side unchanged; this class
  /// enforces no range, so any bounds are left to the native setters.
  /// </summary>
  public IntOptionalProperty characterSpacing {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_characterSpacing_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_characterSpacing_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalProperty characterScale {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_characterScale_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_characterScale_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// The three language codes are separate IntOptionalProperty fields, each with its own accessor
  /// pair.
  /// </summary>
  public IntOptionalProperty languageCodeLatin {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeLatin_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeLatin_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalProperty languageCodeEastAsia {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeEastAsia_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeEastAsia_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public IntOptionalProperty languageCodeComplex {
    set {
      WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeComplex_set(swigCPtr, IntOptionalProperty.getCPtr(value));
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_languageCodeComplex_get(swigCPtr);
      IntOptionalProperty ret = (cPtr == global::System.IntPtr.Zero) ? null : new IntOptionalProperty(cPtr, false);
      if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  /// <summary>
  /// language is marshalled as a string and langCode as an int; which language code field this
  /// affects is decided by the native method, not here.
  /// </summary>
  public void setLanguageCode(string language, int langCode) {
    WordBEDotNetPINVOKE.SpanPropertiesEditor_setLanguageCode(swigCPtr, language, langCode);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Overrides the base check with the native editor's own answer; the managed side keeps no change
  /// flag, so the result reflects only what the native side has recorded.
  /// </summary>
  public override bool isChanged() {
    bool ret = WordBEDotNetPINVOKE.SpanPropertiesEditor_isChanged(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Because this is an override, a call through a PropertiesEditorBase reference still reaches the
  /// span-specific native reset.
  /// </summary>
  public override void resetProperties() {
    WordBEDotNetPINVOKE.SpanPropertiesEditor_resetProperties(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A separate native call that is not an override, so it is reachable only through a
  /// SpanPropertiesEditor reference.
  /// </summary>
  public void resetPropertiesBaseValue() {
    WordBEDotNetPINVOKE.SpanPropertiesEditor_resetPropertiesBaseValue(swigCPtr);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The copy is wrapped with ownership true, unlike property results, so the caller owns it:
  /// Dispose frees its native editor, and if Dispose is never called the finalizer does.
  /// </summary>
  public SpanPropertiesEditor clone() {
    global::System.IntPtr cPtr = WordBEDotNetPINVOKE.SpanPropertiesEditor_clone(swigCPtr);
    // A zero pointer from the native clone yields null rather than a wrapper around nothing.
    SpanPropertiesEditor ret = (cPtr == global::System.IntPtr.Zero) ? null : new SpanPropertiesEditor(cPtr, true);
    // If an exception is pending, the owning wrapper built just before is dropped unreferenced,
    // and its native copy is freed only when its finalizer runs.
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
