using System;
using System.Globalization;
using System.Windows.Media;
using MiraLor.Utils.ValueConverters;
using QuareFen.Wpf.Controls;

namespace WordApp.ValueConverters
{
    /// <summary>
    /// Shows a colour item's colour in a picker of plain colours; a picked colour becomes a new
    /// colour item.
    /// </summary>
    public class ColorItemToColorConverter : BaseValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ColorItem)?.Color ?? Colors.Black;
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color ? new ColorItem(color) : null;
        }
    }
}
