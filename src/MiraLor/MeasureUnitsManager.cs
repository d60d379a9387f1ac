using System;
using System.Globalization;
using quarefen.MeasureTypes;

namespace MiraLor
{
    /// <summary>
    /// The unit in which lengths are shown to the user (inches, centimetres, millimetres or
    /// points), and conversions between units.
    /// </summary>
    public static class MeasureUnitsManager
    {
        private const float TwipsPerInch = 1440f;
        private static UnitType _currentUserMeasureUnit =
            RegionInfo.CurrentRegion.IsMetric ? UnitType.CentimeterUnit : UnitType.InchUnit;

        /// <summary>
        /// Raised after CurrentUserMeasureUnit has changed.
        /// </summary>
        public static event EventHandler MeasureUnitChanged;

        /// <summary>
        /// The user's unit; at first centimetres in a metric region, inches elsewhere.
        /// </summary>
        public static UnitType CurrentUserMeasureUnit
        {
            get { return _currentUserMeasureUnit; }
            set
            {
                if (_currentUserMeasureUnit != value)
                {
                    _currentUserMeasureUnit = value;
                    MeasureUnitChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The value, given in the unit, in the user's unit.
        /// </summary>
        public static float ConvertToPredefinedUserUnit(UnitType unit, float value)
        {
            return Convert(unit, CurrentUserMeasureUnit, value);
        }

        /// <summary>
        /// The value, given in one unit, in another.
        /// </summary>
        public static float Convert(UnitType from, UnitType to, float value)
        {
            return value * TwipsPer(from) / TwipsPer(to);
        }

        /// <summary>
        /// Twips in one unit. The unit type names some units twice, so they are compared one by
        /// one rather than switched on.
        /// </summary>
        private static float TwipsPer(UnitType unit)
        {
            if (unit == UnitType.Twip || unit == UnitType.UnitTwip)
            {
                return 1f;
            }

            if (unit == UnitType.Inch || unit == UnitType.UnitInch || unit == UnitType.InchUnit)
            {
                return TwipsPerInch;
            }

            if (unit == UnitType.UnitCentimeter || unit == UnitType.CentimeterUnit)
            {
                return TwipsPerInch / 2.54f;
            }

            if (unit == UnitType.MilimeterUnit)
            {
                return TwipsPerInch / 25.4f;
            }

            if (unit == UnitType.PointUnit)
            {
                return TwipsPerInch / 72f;
            }

            throw new ArgumentOutOfRangeException(nameof(unit), unit, "Unknown unit.");
        }
    }
}
