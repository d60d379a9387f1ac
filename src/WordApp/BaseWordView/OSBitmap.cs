/*
 * Wraps a native pixel buffer as a WPF InteropBitmap and keeps track of the area that must be
 * redrawn. Callers set PixelsHandle, Width, Height and RowBytes before the first read of Bitmap,
 * which creates the bitmap lazily in Pbgra32 format. Invalidate merges dirty rectangles into one
 * pending union. The next Bitmap read pushes that union to WPF, clipped to the bitmap's pixel
 * bounds, or refreshes the whole bitmap when the area starts at a negative coordinate.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WordApp.BaseWordView
{
    public class OSBitmap
    {
        private InteropBitmap _bitmap;
        /// <summary>
        /// The pending dirty area; null means nothing is waiting to be pushed.
        /// </summary>
        Rect? _invalidRect = null;

        public InteropBitmap Bitmap
        {
            get
            {
                if (_bitmap == null)
                {
                    _bitmap = Imaging.CreateBitmapSourceFromMemorySection(PixelsHandle,
                        Width, Height, PixelFormats.Pbgra32, (int)RowBytes, 0) as InteropBitmap;
                }

                // The pending area is cleared before WPF is told about it, so each dirty area is
                // pushed only once.
                if (_invalidRect != null)
                {
                    Rect r = _invalidRect.Value;
                    _invalidRect = null;
                    if (r.X < 0 || r.Y < 0) // area is out of scrolling
                        _bitmap.Invalidate();
                    else
                    {
                        // Coordinates are rounded and clipped. Example: r = (10.4, 5, 1000, 20) on
                        // an 800 by 600 bitmap gives x = 10, xMax = min(1010, 800) = 800, y = 5
                        // and yMax = 25, so the rectangle is (10, 5, 790, 20).
                        int x = Math.Max((int)Math.Round(r.X), 0);
                        int xMax = Math.Min((int)Math.Round(r.Right), _bitmap.PixelWidth);
                        int y = Math.Max((int)Math.Round(r.Y), 0);
                        int yMax = Math.Min((int)Math.Round(r.Bottom), _bitmap.PixelHeight);
                        var rect = new Int32Rect(x, y, xMax - x, yMax - y);
                        _bitmap.Invalidate(rect);
                    }
                }

                return _bitmap;
            }
        }

        public IntPtr PixelsHandle { get; set; }

        public uint SizeInBytes { get; set; }
        public uint RowBytes { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }
        public IntPtr MappedPointer { get; set; }

        public void Invalidate(Rect invalidRect)
        {
            // Calls made before the bitmap exists are ignored; the first Bitmap read creates it
            // from the current memory anyway.
            if (_bitmap != null)
            {
                // An empty or negative size clears the whole pending area rather than being
                // skipped, so areas merged earlier are dropped.
                if (invalidRect.Size.Width <= 0.0 || invalidRect.Size.Height <= 0.0)
                {
                    _invalidRect = null;
                    return;
                }
                if (_invalidRect != null)
                {
                    Rect united = _invalidRect.Value;
                    // Union gives the bounding box: (0,0,10,10) merged with (20,20,5,5) becomes
                    // (0,0,25,25).
                    united.Union(invalidRect);
                    _invalidRect = united;
                }
                else
                    _invalidRect = invalidRect;
            }
        }
    }
}
