/*
 * Turns a numeric border weight into a WPF thickness by dividing it by eight. For example, a
 * weight of 12 gives 1.5, and null gives 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WordApp.ValueConverters
{
    public class BorderWeightToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return System.Convert.ToDouble(value) / 8;
            }

            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
