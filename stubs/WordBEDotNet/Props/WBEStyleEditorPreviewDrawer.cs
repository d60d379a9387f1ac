// Stands in for the native document engine: draws the style dialog's preview (a blank bitmap of its size).
using System;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    public class WBEStyleEditorPreviewDrawer : IDisposable
    {
        private readonly int _widthTwips;
        private readonly int _heightTwips;

        internal WBEStyleEditorPreviewDrawer(int widthTwips, int heightTwips)
        {
            _widthTwips = widthTwips;
            _heightTwips = heightTwips;
        }

        /// <param name="dpi">The dots per inch of the bitmap.</param>
        public BitmapSource getPreview(double dpi)
        {
            return BlankBitmap.Create(_widthTwips / 20.0, _heightTwips / 20.0, dpi);
        }

        public void Dispose()
        {
        }
    }
}
