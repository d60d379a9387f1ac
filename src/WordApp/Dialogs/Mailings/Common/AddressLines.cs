/*
 * Layout for a block of address lines. Margin, spacing and length have inch defaults, pixel values
 * start at zero, and the count starts at four.
 */
using System.Windows;

namespace WordApp.Dialogs.Mailings.Common
{
    public class AddressLines
    {
        public Point MarginTopLeftPx { get; set; }
        public Point MarginTopLeftIn { get; set; } = new Point(0.2, 0.2);
        public double SpacingPx { get; set; }
        public double SpacingIn { get; set; } = 0.2;
        public double LengthPx { get; set; }
        public double LengthIn { get; set; } = 3.0;
        public int Count { get; set; } = 4;
    }
}
