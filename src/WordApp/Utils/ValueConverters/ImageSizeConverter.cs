/*
 * Swaps an Image's source between its small and large variants by rewriting the file name of the
 * current source, then loading the new name as a PNG through DpiAwareImageTools. The passed Image
 * is changed in place and returned. Any exception, such as a null image or a name without the
 * expected marker, is swallowed and leaves the image as it was.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection.Emit;
using System.Windows.Controls;
using MiraLor;
using MiraLor.Utils.ValueConverters;

namespace WordApp.Utils.ValueConverters
{
    public class ImageSizeConverter : BaseValueConverter
    {
        public enum ImageSize
        {
            Small,
            Large
        }

        public ImageSize Size
        {
            get;
            set;
        }


        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Image image = value as Image;
            try
            {
                string fn = Path.GetFileName(image.Source.ToString());
                string sz = string.Empty;
                if (Size == ImageSize.Small)
                {
                    int idx = fn.IndexOf("_large@");
                    sz = fn.Substring(0, idx);
                }
                else
                {
                    int idx = fn.IndexOf("@");
                    sz = fn.Substring(0, idx) + "_large";
                }

                image.Source = DpiAwareImageTools.LoadImage(sz, "png");
            }
            catch (Exception ex)
            {
            }
          

            return image;
        }
    }
}
