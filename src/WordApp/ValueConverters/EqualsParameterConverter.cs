using System;
using System.Globalization;
using System.Windows.Data;
using MiraLor.Utils.ValueConverters;

namespace WordApp.ValueConverters
{
    /// <summary>
    /// Checks one of a group of toggle or radio buttons while the bound value equals the button's
    /// parameter, read as the value's type ("1" as an int, "True" as a bool, "Center" as an enum
    /// member); checking the button sets the value to the parameter, unchecking it changes nothing.
    /// </summary>
    public class EqualsParameterConverter : BaseValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.Equals(Parse(parameter, value.GetType()));
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool isChecked && isChecked) || parameter == null)
            {
                return Binding.DoNothing;
            }

            return Parse(parameter, Nullable.GetUnderlyingType(targetType) ?? targetType);
        }

        private static object Parse(object parameter, Type type)
        {
            return type.IsEnum
                ? Enum.Parse(type, parameter.ToString(), true)
                : System.Convert.ChangeType(parameter.ToString(), type, CultureInfo.InvariantCulture);
        }
    }
}
