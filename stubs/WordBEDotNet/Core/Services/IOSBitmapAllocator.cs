// Stands in for the native document engine: the engine's bitmap allocation service.
using System;
using System.Windows;

namespace quarefen.wordbe
{
    public partial class IOSBitmapAllocator : EngineObject
    {
        public virtual IntPtr allocateBitmap(int width, int height, int flags)
        {
            return IntPtr.Zero;
        }

        public virtual IntPtr lockPixels(IntPtr bitmap)
        {
            return IntPtr.Zero;
        }

        public virtual int getBitmapRowBytes(IntPtr bitmap)
        {
            return 0;
        }

        public virtual void freeBitmap(IntPtr bitmap)
        {
        }

        public virtual void unlockPixels(IntPtr bitmap, Rect rect)
        {
        }
    }
}
