/*
 * Lets native code call back into managed subclasses of the clipboard wrapper. During
 * construction, SwigDirectorConnect uses reflection to find which virtual methods the runtime type
 * overrides. It creates a delegate for each of those and passes all sixteen slots to the native
 * object, leaving the rest null. Each delegate targets a private SwigDirector* method that wraps
 * native arguments, calls the virtual method and converts the result back into a pointer, int or
 * string. The delegates are kept in fields so they live as long as this object, since native code
 * holds only function pointers to them.
 */
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe {
public partial class ISystemClipboard : IDisposable {
  /// <summary>
  /// Null unless hasPlainText is overridden; a non-null field keeps the delegate reachable while
  /// native code holds its pointer.
  /// </summary>
  private SwigDelegateISystemClipboard_0 swigDelegate0;

  public delegate bool SwigDelegateISystemClipboard_0();

  private SwigDelegateISystemClipboard_1 swigDelegate1;

  /// <summary>
  /// String parameters on these delegates cross the boundary through the custom marshaler named in
  /// the attribute, not the default string marshaling.
  /// </summary>
  public delegate bool SwigDelegateISystemClipboard_1([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType);

  private SwigDelegateISystemClipboard_2 swigDelegate2;

  /// <summary>
  /// Returns the raw int of an AvailableType value, because the enum itself does not cross the
  /// boundary.
  /// </summary>
  public delegate int SwigDelegateISystemClipboard_2([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType);

  private SwigDelegateISystemClipboard_3 swigDelegate3;

  /// <summary>
  /// Returns a native File pointer, which is zero when there is none.
  /// </summary>
  public delegate IntPtr SwigDelegateISystemClipboard_3([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string type);

  private SwigDelegateISystemClipboard_4 swigDelegate4;

  public delegate IntPtr SwigDelegateISystemClipboard_4();

  private SwigDelegateISystemClipboard_5 swigDelegate5;

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")]
  public delegate string SwigDelegateISystemClipboard_5([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string type);

  private SwigDelegateISystemClipboard_6 swigDelegate6;

  public delegate void SwigDelegateISystemClipboard_6();

  private SwigDelegateISystemClipboard_7 swigDelegate7;

  /// <summary>
  /// Pointers arrive raw; the matching SwigDirector method wraps them.
  /// </summary>
  public delegate void SwigDelegateISystemClipboard_7([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr file);

  private SwigDelegateISystemClipboard_8 swigDelegate8;

  public delegate void SwigDelegateISystemClipboard_8([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr stream);

  private SwigDelegateISystemClipboard_9 swigDelegate9;

  public delegate void SwigDelegateISystemClipboard_9([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr stream, bool forTextPreview);

  private SwigDelegateISystemClipboard_10 swigDelegate10;

  public delegate void SwigDelegateISystemClipboard_10([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string arg1);

  private SwigDelegateISystemClipboard_11 swigDelegate11;

  /// <summary>
  /// Text arrives as a raw CharSequence pointer.
  /// </summary>
  public delegate void SwigDelegateISystemClipboard_11(IntPtr text);

  private SwigDelegateISystemClipboard_12 swigDelegate12;

  public delegate void SwigDelegateISystemClipboard_12();

  private SwigDelegateISystemClipboard_13 swigDelegate13;

  public delegate bool SwigDelegateISystemClipboard_13([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType);

  private SwigDelegateISystemClipboard_14 swigDelegate14;

  public delegate void SwigDelegateISystemClipboard_14(bool arg0);

  private SwigDelegateISystemClipboard_15 swigDelegate15;

  public delegate void SwigDelegateISystemClipboard_15(bool arg0);

  /// <summary>
  /// A slot is filled only when the runtime type overrides that method. For a plain
  /// ISystemClipboard, every check is false and all sixteen slots reach native code as null.
  /// </summary>
  private void SwigDirectorConnect() {
    if (SwigDerivedClassHasMethod("hasPlainText", swigMethodTypes0))
      swigDelegate0 = new SwigDelegateISystemClipboard_0(SwigDirectorhasPlainText);
    if (SwigDerivedClassHasMethod("hasType", swigMethodTypes1))
      swigDelegate1 = new SwigDelegateISystemClipboard_1(SwigDirectorhasType);
    if (SwigDerivedClassHasMethod("typeAvailable", swigMethodTypes2))
      swigDelegate2 = new SwigDelegateISystemClipboard_2(SwigDirectortypeAvailable);
    if (SwigDerivedClassHasMethod("getFileForType", swigMethodTypes3))
      swigDelegate3 = new SwigDelegateISystemClipboard_3(SwigDirectorgetFileForType);
    if (SwigDerivedClassHasMethod("getText", swigMethodTypes4))
      swigDelegate4 = new SwigDelegateISystemClipboard_4(SwigDirectorgetText);
    if (SwigDerivedClassHasMethod("getStringForType", swigMethodTypes5))
      swigDelegate5 = new SwigDelegateISystemClipboard_5(SwigDirectorgetStringForType);
    // swigMethodTypes6 is empty, so the lookup matches the parameterless startNewClipboardItem and
    // not the two-flag overload.
    if (SwigDerivedClassHasMethod("startNewClipboardItem", swigMethodTypes6))
      swigDelegate6 = new SwigDelegateISystemClipboard_6(SwigDirectorstartNewClipboardItem__SWIG_0);
    if (SwigDerivedClassHasMethod("updateItemWithFile", swigMethodTypes7))
      swigDelegate7 = new SwigDelegateISystemClipboard_7(SwigDirectorupdateItemWithFile);
    if (SwigDerivedClassHasMethod("updateItemWithStream", swigMethodTypes8))
      swigDelegate8 = new SwigDelegateISystemClipboard_8(SwigDirectorupdateItemWithStream);
    if (SwigDerivedClassHasMethod("updateItemWithImageStream", swigMethodTypes9))
      swigDelegate9 = new SwigDelegateISystemClipboard_9(SwigDirectorupdateItemWithImageStream);
    if (SwigDerivedClassHasMethod("updateItemWithString", swigMethodTypes10))
      swigDelegate10 = new SwigDelegateISystemClipboard_10(SwigDirectorupdateItemWithString);
    if (SwigDerivedClassHasMethod("updateItemWithText", swigMethodTypes11))
      swigDelegate11 = new SwigDelegateISystemClipboard_11(SwigDirectorupdateItemWithText);
    if (SwigDerivedClassHasMethod("finishItem", swigMethodTypes12))
      swigDelegate12 = new SwigDelegateISystemClipboard_12(SwigDirectorfinishItem);
    if (SwigDerivedClassHasMethod("wantItemForType", swigMethodTypes13))
      swigDelegate13 = new SwigDelegateISystemClipboard_13(SwigDirectorwantItemForType);
    if (SwigDerivedClassHasMethod("itemWillContainGraphics", swigMethodTypes14))
      swigDelegate14 = new SwigDelegateISystemClipboard_14(SwigDirectoritemWillContainGraphics);
    if (SwigDerivedClassHasMethod("itemWillContainLists", swigMethodTypes15))
      swigDelegate15 = new SwigDelegateISystemClipboard_15(SwigDirectoritemWillContainLists);
    // Delegates are passed by fixed position, so slot n here must stay paired with swigDelegate n
    // and its method.
    WordBEDotNetPINVOKE.ISystemClipboard_director_connect(swigCPtr, swigDelegate0, swigDelegate1, swigDelegate2, swigDelegate3, swigDelegate4, swigDelegate5, swigDelegate6, swigDelegate7, swigDelegate8, swigDelegate9, swigDelegate10, swigDelegate11, swigDelegate12, swigDelegate13, swigDelegate14, swigDelegate15);
  }

  /// <summary>
  /// GetMethod on the runtime type with exact parameter types returns the most-derived declaration,
  /// public or not. For example, for a subclass MyClipboard that overrides hasType(string),
  /// DeclaringType is MyClipboard, so this returns true. Without an override, DeclaringType is
  /// ISystemClipboard, and a type is not a subclass of itself, so it returns false.
  /// </summary>
  private bool SwigDerivedClassHasMethod(string methodName, Type[] methodTypes) {
    System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, methodTypes, null);
    bool hasDerivedMethod = methodInfo.DeclaringType.IsSubclassOf(typeof(ISystemClipboard));
    return hasDerivedMethod;
  }

  /// <summary>
  /// Native code calls this only when hasPlainText is overridden, so it dispatches to the override.
  /// </summary>
  private bool SwigDirectorhasPlainText() {
    return hasPlainText();
  }

  private bool SwigDirectorhasType([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType) {
    return hasType(mimeType);
  }

  private int SwigDirectortypeAvailable([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType) {
    // Converts the enum to its int, so NotAvailable returns -1.
    return (int)typeAvailable(mimeType);
  }

  private IntPtr SwigDirectorgetFileForType([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string type) {
    // Returns the raw handle of whatever the override returns, and a null result becomes a zero
    // pointer. The managed File keeps its own ownership flag.
    return File.getCPtr(getFileForType(type)).Handle;
  }

  private IntPtr SwigDirectorgetText() {
    return CharSequence.getCPtr(getText()).Handle;
  }

  [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")]
  private string SwigDirectorgetStringForType([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string type) {
    return getStringForType(type);
  }

  private void SwigDirectorstartNewClipboardItem__SWIG_0() {
    startNewClipboardItem();
  }

  private void SwigDirectorupdateItemWithFile([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr file) {
    // The wrapper built here passes false for ownership, so disposing or finalizing it never
    // deletes the native file; a zero pointer becomes null.
    updateItemWithFile(forType, (file == (IntPtr)0) ? null : new File(file, false));
  }

  private void SwigDirectorupdateItemWithStream([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr stream) {
    // Wraps the stream the same non-owning way as above.
    updateItemWithStream(forType, (stream == (IntPtr)0) ? null : new InputStream(stream, false));
  }

  private void SwigDirectorupdateItemWithImageStream([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, IntPtr stream, bool forTextPreview) {
    // Wraps the stream without ownership, and forTextPreview passes through unchanged.
    updateItemWithImageStream(forType, (stream == (IntPtr)0) ? null : new InputStream(stream, false), forTextPreview);
  }

  private void SwigDirectorupdateItemWithString([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string forType, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string arg1) {
    updateItemWithString(forType, arg1);
  }

  private void SwigDirectorupdateItemWithText(IntPtr text) {
    // The CharSequence wrapper does not own the native text; a zero pointer becomes null.
    updateItemWithText((text == (IntPtr)0) ? null : new CharSequence(text, false));
  }

  private void SwigDirectorfinishItem() {
    finishItem();
  }

  private bool SwigDirectorwantItemForType([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType="UTF8Marshaler, commonDotNet, Version=8.40.55242.0, Culture=neutral, PublicKeyToken=null")] string mimeType) {
    return wantItemForType(mimeType);
  }

  private void SwigDirectoritemWillContainGraphics(bool arg0) {
    itemWillContainGraphics(arg0);
  }

  private void SwigDirectoritemWillContainLists(bool arg0) {
    itemWillContainLists(arg0);
  }

  /// <summary>
  /// Parameter type lists for SwigDerivedClassHasMethod; each index matches its delegate number.
  /// Each list must give the method's exact parameter types, or GetMethod will not match it.
  /// </summary>
  private static Type[] swigMethodTypes0 = new Type[]{};
  private static Type[] swigMethodTypes1 = new Type[]{typeof(string)};
  private static Type[] swigMethodTypes2 = new Type[]{typeof(string)};
  private static Type[] swigMethodTypes3 = new Type[]{typeof(string)};
  private static Type[] swigMethodTypes4 = new Type[]{};
  private static Type[] swigMethodTypes5 = new Type[]{typeof(string)};
  private static Type[] swigMethodTypes6 = new Type[]{};
  private static Type[] swigMethodTypes7 = new Type[]{typeof(string), typeof(File)};
  private static Type[] swigMethodTypes8 = new Type[]{typeof(string), typeof(InputStream)};
  private static Type[] swigMethodTypes9 = new Type[]{typeof(string), typeof(InputStream), typeof(bool)};
  private static Type[] swigMethodTypes10 = new Type[]{typeof(string), typeof(string)};
  private static Type[] swigMethodTypes11 = new Type[]{typeof(CharSequence)};
  private static Type[] swigMethodTypes12 = new Type[]{};
  private static Type[] swigMethodTypes13 = new Type[]{typeof(string)};
  /// <summary>
  /// Slots 14 and 15 share the same single-bool list, so only the method name tells them apart.
  /// </summary>
  private static Type[] swigMethodTypes14 = new Type[]{typeof(bool)};
  private static Type[] swigMethodTypes15 = new Type[]{typeof(bool)};
}
}
