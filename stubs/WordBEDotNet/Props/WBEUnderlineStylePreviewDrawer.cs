// Stands in for the native document engine: the pictures of the underline kinds in the font dialog.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using quarefen.MeasureTypes;

namespace quarefen.wordbe
{
    public static class WBEUnderlineStylePreviewDrawer
    {
        /// <summary>
        /// A picture of an underline kind (<see cref="UnderlineProperty"/>): its line across the
        /// middle, thick kinds two pixels, double kinds two lines, dotted and dashed kinds broken.
        /// </summary>
        public static BitmapSource getPreview(int underlineType, Pixels width, Pixels height)
        {
            int w = Math.Max(1, Math.Min(2048, (int)(width?.Value ?? 1)));
            int h = Math.Max(1, Math.Min(512, (int)(height?.Value ?? 1)));
            int stride = w * 4;
            byte[] pixels = new byte[stride * h];
            if (underlineType != UnderlineProperty.NONE)
            {
                bool thick = underlineType == UnderlineProperty.THICK || underlineType == UnderlineProperty.DOTTED_THICK || underlineType == UnderlineProperty.DASHED_THICK
                    || underlineType == UnderlineProperty.DASHED_LONG_THICK || underlineType == UnderlineProperty.DOT_DASH_THICK
                    || underlineType == UnderlineProperty.DOT_DOT_DASH_THICK || underlineType == UnderlineProperty.WAVE_THICK;
                bool twoLines = underlineType == UnderlineProperty.DOUBLE || underlineType == UnderlineProperty.WAVE_DOUBLE;
                int middle = h / 2;
                DrawLine(pixels, stride, w, h, middle, thick ? 2 : 1, underlineType);
                if (twoLines)
                {
                    DrawLine(pixels, stride, w, h, middle + 2, 1, underlineType);
                }
            }
            return BitmapSource.Create(w, h, 96, 96, PixelFormats.Bgra32, null, pixels, stride);
        }

        private static void DrawLine(byte[] pixels, int stride, int width, int height, int y, int thickness, int type)
        {
            for (int x = 0; x < width; x++)
            {
                if (!IsOn(type, x))
                {
                    continue;
                }
                for (int t = 0; t < thickness; t++)
                {
                    int row = Math.Min(height - 1, y + t);
                    pixels[row * stride + x * 4 + 3] = 255;
                }
            }
        }

        /// <summary>
        /// Whether the line of a kind is drawn at a column (the gaps of dotted and dashed lines).
        /// </summary>
        private static bool IsOn(int type, int x)
        {
            switch (type)
            {
                case UnderlineProperty.DOTTED:
                case UnderlineProperty.DOTTED_THICK:
                    return x % 4 < 2;
                case UnderlineProperty.DASHED:
                case UnderlineProperty.DASHED_THICK:
                    return x % 8 < 5;
                case UnderlineProperty.DASHED_LONG:
                case UnderlineProperty.DASHED_LONG_THICK:
                    return x % 12 < 9;
                case UnderlineProperty.DOT_DASH:
                case UnderlineProperty.DOT_DASH_THICK:
                    return x % 10 < 5 || x % 10 == 7;
                case UnderlineProperty.DOT_DOT_DASH:
                case UnderlineProperty.DOT_DOT_DASH_THICK:
                    return x % 12 < 5 || x % 12 == 7 || x % 12 == 9;
                default:
                    return true;
            }
        }
    }
}
