using System;
using System.Globalization;
using System.Windows.Data;
using quarefen.MeasureTypes;

namespace MiraLor
{
    /// <summary>
    /// Shows a length given in one unit (ValueType, twips by default) as a number in another
    /// (DisplayValueType, the user's unit by default), rounded to two decimals, and reads it back.
    /// A number box (a double or double? target) gets the number, a text box its text.
    /// </summary>
    public class UnitConverter : IValueConverter
    {
        public UnitConverter()
        {
            ValueType = UnitType.Twip;
            DisplayValueType = MeasureUnitsManager.CurrentUserMeasureUnit;
        }

        /// <summary>
        /// The unit of the bound value.
        /// </summary>
        public UnitType ValueType { get; set; }

        /// <summary>
        /// The unit of the text shown.
        /// </summary>
        public UnitType DisplayValueType { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            float length = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
            double shown = Math.Round(MeasureUnitsManager.Convert(ValueType, DisplayValueType, length), 2);
            return targetType == typeof(double) || targetType == typeof(double?) ? (object)shown : shown.ToString(culture ?? CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The number read in the display unit, back in the value's unit (as the target's type, or
        /// its underlying type when nullable); nothing (no change) for a text that is not a
        /// number.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!float.TryParse(System.Convert.ToString(value, culture), NumberStyles.Float, culture ?? CultureInfo.CurrentCulture, out float shown))
            {
                return Binding.DoNothing;
            }

            float length = MeasureUnitsManager.Convert(DisplayValueType, ValueType, shown);
            if (targetType == null || targetType == typeof(object))
            {
                return length;
            }

            // A nullable target (int? for a property that may be unset) takes its underlying type.
            Type valueType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            return System.Convert.ChangeType(length, valueType, CultureInfo.InvariantCulture);
        }
    }
}
