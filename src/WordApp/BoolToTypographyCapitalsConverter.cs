/*
 * Maps two bound flags to a FontCapitals value: the first gives SmallCaps and the second gives
 * AllSmallCaps. A value missing from the array counts as false. ConvertBack returns null.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

using QuareFen.Wpf;

namespace WordApp
{
    public class BoolToTypographyCapitalsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool first = false;
            bool second = false;

            if (values.Count() > 0)
            {
                ConvertUtils.ValueOf<bool>(values[0], ref first);
            }

            if (values.Count() > 1)
            {
                ConvertUtils.ValueOf<bool>(values[1], ref second);
            }

            var typoCaps = FontCapitals.Normal;

            if (first)
            {
                typoCaps = FontCapitals.SmallCaps;
            }

            // Checked last so it overrides the first flag: true, true gives AllSmallCaps and
            // false, false gives Normal.
            if (second)
            {
                typoCaps = FontCapitals.AllSmallCaps;
            }

            return typoCaps;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
