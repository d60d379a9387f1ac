using System;
using quarefen.MeasureTypes;

namespace MiraLor.MeasurementUnits
{
    /// <summary>
    /// A length in WPF's device-independent pixels, 96 to the inch, convertible to the engine's
    /// twips.
    /// </summary>
    public struct DeviceIndependentPixels
    {
        private const double PerInch = 96.0;
        private const double TwipsPerInch = 1440.0;

        public DeviceIndependentPixels(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static explicit operator double(DeviceIndependentPixels pixels)
        {
            return pixels.Value;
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
