using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;

namespace MiraLor
{
    /// <summary>
    /// Puts pictures on the clipboard in the forms other programs read: a bitmap with a PNG copy,
    /// or an enhanced metafile.
    /// </summary>
    public static class ClipboardImage
    {
        private const string PngFormat = "PNG";

        /// <summary>
        /// An enhanced metafile of the bitmap's size that draws the bitmap.
        /// </summary>
        public static Metafile CreateMetaFileFromBimap(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                throw new ArgumentNullException(nameof(bitmap));
            }

            using (var referenceBitmap = new Bitmap(1, 1))
            using (Graphics reference = Graphics.FromImage(referenceBitmap))
            {
                IntPtr hdc = reference.GetHdc();
                Metafile metafile;
                try
                {
                    metafile = new Metafile(hdc, new Rectangle(0, 0, bitmap.Width, bitmap.Height), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual);
                }
                finally
                {
                    reference.ReleaseHdc(hdc);
                }

                using (Graphics graphics = Graphics.FromImage(metafile))
                {
                    graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                }

                return metafile;
            }
        }

        public static void SetMetafileData(DataObject data, Metafile metafile)
        {
            data.SetData(DataFormats.EnhancedMetafile, metafile);
        }

        /// <summary>
        /// Sets the picture as a bitmap, and as PNG for programs that keep transparency.
        /// </summary>
        public static void SetImageData(DataObject data, Bitmap bitmap)
        {
            data.SetData(DataFormats.Bitmap, bitmap);

            var png = new MemoryStream();
            bitmap.Save(png, ImageFormat.Png);
            png.Position = 0;
            data.SetData(PngFormat, png);
        }
    }
}
