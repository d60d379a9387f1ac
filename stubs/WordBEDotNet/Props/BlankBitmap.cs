// Stands in for the native document engine: the blank bitmaps that its drawing answers.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    internal static class BlankBitmap
    {
        /// <summary>
        /// A transparent bitmap of a size in points at a resolution in pixels per inch.
        /// </summary>
        public static BitmapSource Create(double widthPoints, double heightPoints, double ppi)
        {
            ppi = ppi > 0 ? ppi : 96;
            return CreatePixels((int)Math.Ceiling(widthPoints * ppi / 72), (int)Math.Ceiling(heightPoints * ppi / 72), ppi);
        }

        public static BitmapSource CreatePixels(int width, int height, double ppi = 96)
        {
            width = Math.Max(width, 1);
            height = Math.Max(height, 1);
            int stride = width * 4;
            BitmapSource bitmap = BitmapSource.Create(width, height, ppi, ppi, PixelFormats.Bgra32, null, new byte[stride * height], stride);
            bitmap.Freeze();
            return bitmap;
        }
    }
}
