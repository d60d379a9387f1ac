using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using MiraLor.Utils;

namespace MiraLor
{
    /// <summary>
    /// Loads the application's images from its resources, preferring the double-size version on
    /// screens scaled above 100%.
    /// </summary>
    public static class DpiAwareImageTools
    {
        /// <summary>
        /// The image Images/&lt;name&gt;.&lt;extension&gt; of the application's resources, or
        /// Images/&lt;name&gt;@2x.&lt;extension&gt; when the screen is scaled and that exists; null
        /// when the application has no such image.
        /// </summary>
        public static BitmapImage LoadImage(string name, string extension)
        {
            if (string.IsNullOrEmpty(name) || Application.Current == null)
            {
                return null;
            }

            if (UIHelper.GetCurrentDPIScaleFactor() > 1.0)
            {
                var large = Load(name + "@2x", extension);
                if (large != null)
                {
                    return large;
                }
            }

            return Load(name, extension);
        }

        private static BitmapImage Load(string name, string extension)
        {
            var uri = new Uri("pack://application:,,,/Images/" + name + "." + extension, UriKind.Absolute);
            try
            {
                var info = Application.GetResourceStream(uri);
                if (info == null)
                {
                    return null;
                }

                using (Stream stream = info.Stream)
                {
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return image;
                }
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}
