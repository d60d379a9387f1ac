using System;
using System.ComponentModel;
using System.Globalization;

namespace QuareFen.Wpf
{
    /// <summary>
    /// Reads binding and command parameters, which arrive as the value itself, as another
    /// convertible type or as text.
    /// </summary>
    public static class ConvertUtils
    {
        /// <summary>
        /// Converts value to T into result. When value is null or does not convert, result keeps
        /// what it held and false is returned.
        /// </summary>
        public static bool ValueOf<T>(object value, ref T result)
        {
            if (TryConvert(value, typeof(T), out object converted))
            {
                result = (T)converted;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts value to a float; a value that does not convert gives 0 and false.
        /// </summary>
        public static bool ValueOf(object value, out float result)
        {
            result = 0;
            return ValueOf<float>(value, ref result);
        }

        private static bool TryConvert(object value, Type targetType, out object converted)
        {
            converted = null;
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return false;
            }

            if (targetType.IsInstanceOfType(value))
            {
                converted = value;
                return true;
            }

            try
            {
                if (value is string text)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(targetType);
                    if (converter != null && converter.CanConvertFrom(typeof(string)))
                    {
                        converted = converter.ConvertFrom(null, CultureInfo.InvariantCulture, text.Trim());
                        return converted != null;
                    }

                    return false;
                }

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(targetType) && !targetType.IsEnum)
                {
                    converted = Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
                    return true;
                }

                if (targetType.IsEnum && value is IConvertible)
                {
                    converted = Enum.ToObject(targetType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    return true;
                }
            }
            catch (Exception)
            {
                // The number converters report bad text with a plain Exception around the
                // FormatException, so every failure counts as "does not convert".
                converted = null;
            }

            return false;
        }
    }
}
