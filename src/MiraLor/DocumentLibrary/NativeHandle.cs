using System;

namespace DocumentLibrary
{
    /// <summary>
    /// A part of the document reached through the native handle the document hands out. A wrapper
    /// made with cMemoryOwn false only borrows the handle and leaves it to the document.
    /// </summary>
    public abstract class NativeHandle : IDisposable
    {
        private readonly bool _ownsHandle;

        protected NativeHandle(IntPtr cPtr, bool cMemoryOwn)
        {
            Handle = cPtr;
            _ownsHandle = cMemoryOwn;
        }

        /// <summary>
        /// The native handle; zero once an owning wrapper has been disposed.
        /// </summary>
        public IntPtr Handle { get; private set; }

        public void Dispose()
        {
            if (_ownsHandle)
            {
                Handle = IntPtr.Zero;
            }
        }
    }
}
