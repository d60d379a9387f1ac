using System.Windows.Media;

namespace MiraLor
{
    /// <summary>
    /// Converts between WPF colours and the 0xAARRGGBB integers the document engine stores.
    /// </summary>
    public static class ColorConverterHelper
    {
        public static int ColorToInt(Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}
