/*
 * Returns the first bound value as a string, upper-cased when the second bound value is true. A
 * null or empty array, or a first value that is not a string, yields null. ToUpper uses the
 * current culture, not the culture argument. ConvertBack returns null.
 */
using System;
using System.Linq;
using System.Windows.Data;
using QuareFen.Wpf;

namespace WordApp
{
    public class StringToAllCapsConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            if (value.Count() == 0)
            {
                return null;
            }

            string original = value[0] as string;

            bool first = false;
            if (value.Count() > 1)
            {
                ConvertUtils.ValueOf<bool>(value[1], ref first);
            }

            if (first && original != null)
            {
                original = original.ToUpper();
            }

            return original;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
