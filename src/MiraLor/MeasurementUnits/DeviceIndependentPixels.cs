using System;
using quarefen.MeasureTypes;

namespace MiraLor.MeasurementUnits
{
    /// <summary>
    /// A length in WPF's device-independent pixels, 96 to the inch, convertible to and from the
    /// engine's inches, and to its twips.
    /// </summary>
    public struct DeviceIndependentPixels
    {
        private const double PerInch = 96.0;
        private const double TwipsPerInch = 1440.0;

        public DeviceIndependentPixels(double value)
        {
            Value = value;
        }

        public DeviceIndependentPixels(Inches inches)
        {
            Value = inches.Value * PerInch;
        }

        public double Value { get; }

        public static explicit operator double(DeviceIndependentPixels pixels)
        {
            return pixels.Value;
        }

        public static explicit operator Inches(DeviceIndependentPixels pixels)
        {
            return new Inches(pixels.Value / PerInch);
        }

        /// <summary>
        /// The length in whole twips, rounded to the nearest.
        /// </summary>
        public static explicit operator Twips(DeviceIndependentPixels pixels)
        {
            return new Twips((int)Math.Round(pixels.Value * TwipsPerInch / PerInch));
        }
    }
}
