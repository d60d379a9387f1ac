// Stands in for the native document engine: the base of the properties editors.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Base of the properties editors (span, paragraph, section, graphic ...). Its native side is
    /// a <see cref="NativePropertiesEditor"/>: each property getter of an editor answers a wrapper
    /// over that editor's storage for the property, so what is set through it reads back and is
    /// what the EditorView's apply writes.
    /// </summary>
    public class PropertiesEditorBase : IDisposable
    {
        private HandleRef swigCPtr;
        protected bool swigCMemOwn;

        internal PropertiesEditorBase(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// An editor over a new native editor that this wrapper owns (for the editors that are
        /// written in managed code only).
        /// </summary>
        internal PropertiesEditorBase(NativePropertiesEditor nativeEditor) : this(HandleTable.Add(nativeEditor), true)
        {
        }

        internal static HandleRef getCPtr(PropertiesEditorBase obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        internal NativePropertiesEditor NativeEditor => HandleTable.Get<NativePropertiesEditor>(swigCPtr.Handle) ?? _disposed;

        private static readonly NativePropertiesEditor _disposed = new NativePropertiesEditor();

        ~PropertiesEditorBase()
        {
            Dispose();
        }

        public virtual void Dispose()
        {
            lock (this)
            {
                if (swigCPtr.Handle != IntPtr.Zero)
                {
                    if (swigCMemOwn)
                    {
                        swigCMemOwn = false;
                        WordBEDotNetPINVOKE.delete_PropertiesEditorBase(swigCPtr);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// True when a property was set since the editor was loaded.
        /// </summary>
        public virtual bool isChanged()
        {
            return NativeEditor.IsChanged;
        }

        /// <summary>
        /// Forgets every value; a refresh from the EditorView loads them again.
        /// </summary>
        public virtual void resetProperties()
        {
            NativeEditor.Reset();
        }
    }
}
