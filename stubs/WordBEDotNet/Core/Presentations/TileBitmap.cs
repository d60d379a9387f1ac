// Stands in for the native document engine: the bitmaps of the tiles: the text of the lines, drawn plainly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;

namespace quarefen.wordbe
{
    /// <summary>
    /// A tile's picture: on a transparent bitmap, each line's text in black, in one monospaced
    /// font of one size whose characters fill the cells of the plain layout. Pictures, shapes and
    /// formatting are not drawn.
    /// </summary>
    internal static class TileBitmap
    {
        /// <param name="lines">each line's text and where it starts, in pixels of the tile</param>
        /// <param name="scale">pixels per twip</param>
        public static BitmapSource Create(int width, int height, IEnumerable<KeyValuePair<System.Windows.Point, string>> lines, float scale)
        {
            width = Math.Max(1, width);
            height = Math.Max(1, height);
            return BitmapSource.Create(width, height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32, null, Pixels(width, height, lines, scale), width * 4);
        }

        /// <summary>
        /// The tile's pixels, premultiplied BGRA, top row first.
        /// </summary>
        internal static byte[] Pixels(int width, int height, IEnumerable<KeyValuePair<System.Windows.Point, string>> lines, float scale)
        {
            byte[] pixels = new byte[width * height * 4];
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppPArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Font font = new Font(FontFamily.GenericMonospace, Layout.FontSize * scale, GraphicsUnit.Pixel))
                {
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    float top = (Layout.LineHeight - font.GetHeight(graphics) / scale) / 2 * scale;
                    foreach (KeyValuePair<System.Windows.Point, string> line in lines)
                    {
                        // Tabs, breaks, page numbers and pictures keep their cell, blank.
                        char[] text = line.Value.ToCharArray();
                        for (int i = 0; i < text.Length; i++)
                        {
                            if (char.IsControl(text[i]) || char.GetUnicodeCategory(text[i]) == UnicodeCategory.PrivateUse || text[i] == EditorView.ObjectChar)
                            {
                                text[i] = ' ';
                            }
                        }
                        graphics.DrawString(new string(text), font, Brushes.Black, (float)line.Key.X, (float)line.Key.Y + top, StringFormat.GenericTypographic);
                    }
                }
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);
            }
            return pixels;
        }
    }
}
