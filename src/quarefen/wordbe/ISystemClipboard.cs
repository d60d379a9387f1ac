/*
 * Wraps a native clipboard object in a managed class: each instance holds a native pointer and an
 * ownership flag, and each member passes that pointer to a WordBEDotNetPINVOKE entry point. Reads
 * query the clipboard by type string. Writes go through startNewClipboardItem, the updateItemWith*
 * calls and finishItem. Most calls are followed by a check that rethrows any exception recorded on
 * the native side. Subclasses may override the virtual members, and the public constructor
 * connects those overrides to the native object so native code can call back into them.
 */
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe {
public partial class ISystemClipboard : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper, so the wrapper stays reachable for the length of a
  /// native call; it is zero after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True only when this wrapper must delete the native object; wrappers built inside native
  /// callbacks pass false and never delete.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Used for pointers already obtained from native code; cMemoryOwn decides whether Dispose
  /// deletes the native object.
  /// </summary>
  internal ISystemClipboard(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null object maps to a zero handle, so passing a null clipboard to native code sends a null
  /// pointer instead of throwing.
  /// </summary>
  internal static HandleRef getCPtr(ISystemClipboard obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees an owned native object when the wrapper is collected without an explicit Dispose call.
  /// </summary>
  ~ISystemClipboard() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking and then zeroing the handle make repeated calls harmless: a second Dispose, or the
    // finalizer after an explicit Dispose, finds a zero handle and deletes nothing.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete, so ownership is already given up if that call throws.
          swigCMemOwn = false;
          WordBEDotNetPINVOKE.delete_ISystemClipboard(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so the finalizer is suppressed after any
      // Dispose call.
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Values match the raw integers from native code, which typeAvailable casts directly; for
  /// example, 1 becomes AvailableConverted and -1 becomes NotAvailable.
  /// </summary>
  public enum AvailableType {
    NotAvailable = -1,
    AvaialbleOriginal = 0,
    AvailableConverted = 1
  }

  /// <summary>
  /// Each of these type-name properties calls native code on every read; nothing is cached on the
  /// managed side.
  /// </summary>
  public static string PlainTextClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_PlainTextClipboardType_get();
    } 
  }

  public static string RtfClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_RtfClipboardType_get();
    } 
  }

  public static string HtmlClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_HtmlClipboardType_get();
    } 
  }

  public static string DocxClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_DocxClipboardType_get();
    } 
  }

  public static string PngClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_PngClipboardType_get();
    } 
  }

  public static string JpegClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_JpegClipboardType_get();
    } 
  }

  public static string BmpClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_BmpClipboardType_get();
    } 
  }

  public static string GifClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_GifClipboardType_get();
    } 
  }

  public static string TiffClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_TiffClipboardType_get();
    } 
  }

  public static string EmfClipboardType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_EmfClipboardType_get();
    } 
  }

  public static string WordDocoumentIdTypeDeprecated {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_WordDocoumentIdTypeDeprecated_get();
    } 
  }

  public static string WordDocumentOnlyNonTextCharactersFlagDeprecated {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_WordDocumentOnlyNonTextCharactersFlagDeprecated_get();
    } 
  }

  public static string DocumentsClipboardMetadataType {
    get {
      return WordBEDotNetPINVOKE.ISystemClipboard_DocumentsClipboardMetadataType_get();
    } 
  }

  public virtual bool hasPlainText() {
    return WordBEDotNetPINVOKE.ISystemClipboard_hasPlainText(swigCPtr);
  }

  public virtual bool hasType(string mimeType) {
    // When a subclass overrides hasType, a base.hasType call from that override arrives here. The
    // explicit entry point then runs the native base implementation, instead of the entry that may
    // route back to the override through the delegate registered at construction.
    bool ret = (SwigDerivedClassHasMethod("hasType", swigMethodTypes1) ? WordBEDotNetPINVOKE.ISystemClipboard_hasTypeSwigExplicitISystemClipboard(swigCPtr, mimeType) : WordBEDotNetPINVOKE.ISystemClipboard_hasType(swigCPtr, mimeType));
    // Native failures are recorded instead of thrown across the boundary; this check rethrows them
    // here, after ret has been computed.
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ISystemClipboard.AvailableType typeAvailable(string mimeType) {
    ISystemClipboard.AvailableType ret = (ISystemClipboard.AvailableType)(SwigDerivedClassHasMethod("typeAvailable", swigMethodTypes2) ? WordBEDotNetPINVOKE.ISystemClipboard_typeAvailableSwigExplicitISystemClipboard(swigCPtr, mimeType) : WordBEDotNetPINVOKE.ISystemClipboard_typeAvailable(swigCPtr, mimeType));
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual File getFileForType(string type) {
    IntPtr cPtr = WordBEDotNetPINVOKE.ISystemClipboard_getFileForType(swigCPtr, type);
    // A non-zero pointer becomes a File that owns the native object, so disposing or finalizing it
    // frees that object; a zero pointer yields null.
    File ret = (cPtr == IntPtr.Zero) ? null : new File(cPtr, true);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual CharSequence getText() {
    IntPtr cPtr = WordBEDotNetPINVOKE.ISystemClipboard_getText(swigCPtr);
    // A non-zero pointer becomes a CharSequence that owns the native object; zero yields null.
    CharSequence ret = (cPtr == IntPtr.Zero) ? null : new CharSequence(cPtr, true);
    return ret;
  }

  public virtual string getStringForType(string type) {
    string ret = WordBEDotNetPINVOKE.ISystemClipboard_getStringForType(swigCPtr, type);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void startNewClipboardItem() {
    WordBEDotNetPINVOKE.ISystemClipboard_startNewClipboardItem__SWIG_0(swigCPtr);
  }

  public virtual void updateItemWithFile(string forType, File file) {
    // A null file is passed to native code as a zero pointer through File.getCPtr.
    WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithFile(swigCPtr, forType, File.getCPtr(file));
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void updateItemWithStream(string forType, InputStream stream) {
    WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithStream(swigCPtr, forType, InputStream.getCPtr(stream));
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void updateItemWithImageStream(string forType, InputStream stream, bool forTextPreview) {
    // Makes the same explicit-call choice as hasType, keyed on the three-parameter signature in
    // swigMethodTypes9.
    if (SwigDerivedClassHasMethod("updateItemWithImageStream", swigMethodTypes9)) WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithImageStreamSwigExplicitISystemClipboard(swigCPtr, forType, InputStream.getCPtr(stream), forTextPreview); else WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithImageStream(swigCPtr, forType, InputStream.getCPtr(stream), forTextPreview);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void updateItemWithString(string forType, string arg1) {
    WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithString(swigCPtr, forType, arg1);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void updateItemWithText(CharSequence text) {
    WordBEDotNetPINVOKE.ISystemClipboard_updateItemWithText(swigCPtr, CharSequence.getCPtr(text));
  }

  public virtual void finishItem() {
    WordBEDotNetPINVOKE.ISystemClipboard_finishItem(swigCPtr);
  }

  public virtual bool wantItemForType(string mimeType) {
    bool ret = WordBEDotNetPINVOKE.ISystemClipboard_wantItemForType(swigCPtr, mimeType);
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overload is not virtual and has no delegate slot, so only the parameterless overload can
  /// be overridden for native callbacks.
  /// </summary>
  public void startNewClipboardItem(bool willContainGraphics, bool willContainLists) {
    WordBEDotNetPINVOKE.ISystemClipboard_startNewClipboardItem__SWIG_1(swigCPtr, willContainGraphics, willContainLists);
  }

  /// <summary>
  /// Protected, so only subclasses call or override it; an override is reached from native code
  /// through the delegate in slot 14, and base calls take the explicit entry point.
  /// </summary>
  protected virtual void itemWillContainGraphics(bool arg0) {
    if (SwigDerivedClassHasMethod("itemWillContainGraphics", swigMethodTypes14)) WordBEDotNetPINVOKE.ISystemClipboard_itemWillContainGraphicsSwigExplicitISystemClipboard(swigCPtr, arg0); else WordBEDotNetPINVOKE.ISystemClipboard_itemWillContainGraphics(swigCPtr, arg0);
  }

  protected virtual void itemWillContainLists(bool arg0) {
    if (SwigDerivedClassHasMethod("itemWillContainLists", swigMethodTypes15)) WordBEDotNetPINVOKE.ISystemClipboard_itemWillContainListsSwigExplicitISystemClipboard(swigCPtr, arg0); else WordBEDotNetPINVOKE.ISystemClipboard_itemWillContainLists(swigCPtr, arg0);
  }

  /// <summary>
  /// Creates and owns a new native object, then rethrows any native error before wiring. It then
  /// connects overridden methods; that step reads swigCPtr, which the chained constructor has
  /// already set.
  /// </summary>
  public ISystemClipboard() : this(WordBEDotNetPINVOKE.new_ISystemClipboard(), true) {
    if (WordBEDotNetPINVOKE.SWIGPendingException.Pending) throw WordBEDotNetPINVOKE.SWIGPendingException.Retrieve();
    SwigDirectorConnect();
  }
}
}
