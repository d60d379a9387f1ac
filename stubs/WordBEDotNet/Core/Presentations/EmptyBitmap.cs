// Stands in for the native document engine: the empty bitmaps that drawing answers with.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A blank (transparent) bitmap of a size: the stand-in draws nothing.
    /// </summary>
    internal static class EmptyBitmap
    {
        public static BitmapSource Create(int width, int height)
        {
            width = Math.Max(1, Math.Min(width, 4096));
            height = Math.Max(1, Math.Min(height, 4096));
            int stride = width * 4;
            return BitmapSource.Create(width, height, 96, 96, PixelFormats.Pbgra32, null, new byte[stride * height], stride);
        }
    }
}
