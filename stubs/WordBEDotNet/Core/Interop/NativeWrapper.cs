// Stands in for the native document engine: the base of the engine's wrapper classes.
using System;
using System.Runtime.InteropServices;

namespace quarefen.wordbe
{
    /// <summary>
    /// Base of the stand-in's engine wrappers: a handle into <see cref="HandleTable"/> and the
    /// managed object behind it. An owning wrapper releases its handle when disposed.
    /// </summary>
    public class NativeWrapper : IDisposable
    {
        internal HandleRef swigCPtr;
        protected bool swigCMemOwn;

        internal NativeWrapper(IntPtr cPtr, bool cMemoryOwn)
        {
            swigCMemOwn = cMemoryOwn;
            swigCPtr = new HandleRef(this, cPtr);
        }

        /// <summary>
        /// Wraps a new native object that this wrapper owns.
        /// </summary>
        internal NativeWrapper(object nativeObject) : this(HandleTable.Add(nativeObject), true)
        {
        }

        internal static HandleRef getCPtr(NativeWrapper obj)
        {
            return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
        }

        /// <summary>
        /// The managed object that plays the native one.
        /// </summary>
        internal object NativeObject => HandleTable.Get(swigCPtr.Handle);

        ~NativeWrapper()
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
                        HandleTable.Release(swigCPtr.Handle);
                    }
                    swigCPtr = new HandleRef(null, IntPtr.Zero);
                }
                GC.SuppressFinalize(this);
            }
        }
    }
}
