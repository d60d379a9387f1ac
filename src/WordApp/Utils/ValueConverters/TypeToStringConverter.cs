/*
 * Maps a value's exact runtime type to a string registered through AddMapping. Base types and
 * interfaces are not matched, and unmapped or null values convert to null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MiraLor.Utils.ValueConverters;

namespace WordApp.Utils.ValueConverters
{
    public class TypeToStringConverter : BaseValueConverter
    {
        private Dictionary<Type, string> typeStringMapping;

        public TypeToStringConverter()
        {
            typeStringMapping = new Dictionary<Type, string>();
        }

        public void AddMapping(Type type, string mappedString)
        {
            // Indexer assignment lets a later mapping for the same type replace the earlier one
            // instead of throwing.
            typeStringMapping[type] = mappedString;
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && typeStringMapping.TryGetValue(value.GetType(), out var mappedString))
            {
                return mappedString;
            }

            return null;
        }
    }

}
