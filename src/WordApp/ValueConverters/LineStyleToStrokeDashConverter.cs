/*
 * Binding converter whose Convert returns null for every input, so the bound stroke dash property
 * receives no dash pattern.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WordApp.ValueConverters
{
    public class LineStyleToStrokeDashConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
