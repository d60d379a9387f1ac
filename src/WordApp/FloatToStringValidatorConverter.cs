/*
 * Turns a numeric binding source into text for display, and parses edited text back into a float.
 * Text that is not a number shows a localized error box and yields NaN.
 */
using OfficeSuite.Localization;
using System;
using System.Globalization;
using System.Windows.Data;

namespace WordApp
{
    public class FloatToStringValidatorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value==null)
                return null;
            if (value is string)
                return value;

            float valueAsFloat = 0;
            // Any IConvertible source, such as an int or double, is first coerced to float; a
            // value that is not IConvertible makes ChangeType throw.
            valueAsFloat = (float)System.Convert.ChangeType(value, typeof(float));

            return valueAsFloat.ToString();
        }

        /// <summary>
        /// Null and empty text both return null rather than NaN, so clearing the field is not
        /// reported as an error.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            float result = float.NaN;
            string s_value = value as string;
            if (string.IsNullOrEmpty(s_value))
                return null;
            // Text longer than 20 characters is rejected without parsing. Any failure returns NaN
            // instead of null, so the bound source receives NaN.
            if (value == null || s_value.Length > 20 || float.TryParse(value as string, out result) == false)
            {
                MiraLor.MSMessageBox.Show(LocalizersRegistry.Localize("ErrorNotValidNumber"), LocalizersRegistry.Localize("ErrorTitle"));
                return float.NaN;
                
            }
            else
                return result;
        }
    }
    
}
