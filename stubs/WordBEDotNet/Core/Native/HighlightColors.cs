// Stands in for the native document engine: the text highlight colours.
using System;

namespace quarefen.wordbe
{
    /// <summary>
    /// The 17 highlight colours by index (0 = none), as 0xRRGGBB.
    /// </summary>
    internal static class HighlightColors
    {
        private static readonly int[] Colors =
        {
            -1, 0x000000, 0x0000FF, 0x00FFFF, 0x00FF00, 0xFF00FF, 0xFF0000, 0xFFFF00, 0xFFFFFF,
            0x000080, 0x008080, 0x008000, 0x800080, 0x800000, 0x808000, 0x808080, 0xC0C0C0
        };

        public static int ToColor(int index)
        {
            return index > 0 && index < Colors.Length ? Colors[index] : -1;
        }

        public static int ToIndex(int color)
        {
            int index = Array.IndexOf(Colors, color & 0xFFFFFF);
            return index > 0 ? index : 0;
        }
    }
}
