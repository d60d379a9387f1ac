/*
 * Converts an integer pixel count to device-independent pixels through one shared
 * PixelsTwipsAndIPs instance.
 */
using System;
using System.Globalization;
using MiraLor.Utils.ValueConverters;

namespace WordApp.ValueConverters
{
    public class PixelsToIndependentPixelsConverter : BaseValueConverter
    {
        private static readonly PixelsTwipsAndIPs converter = new PixelsTwipsAndIPs();

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int. Any other type throws InvalidCastException when it is
            // unboxed.
            return converter.pixelsToIP((int)value);
        }
    }
}
