using System;
using System.Globalization;

namespace MiraLor.Utils.ValueConverters
{
    /// <summary>
    /// Negates a boolean both ways, for a "collapsed" flag bound to an "expanded" property; a value that
    /// is not a boolean counts as false.
    /// </summary>
    public class InverseBooleanConverter : BaseValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
