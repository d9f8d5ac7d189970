/*
 * Binds an enum value to the list of its type's options: each constant becomes its Description
 * text when it has a DescriptionAttribute and the enum value itself otherwise, and each list is
 * built once per enum type and kept by this converter instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Evvofen.Discover.Converters
{
    public class EnumToIEnumerableConverter : IValueConverter
    {
        private readonly Dictionary<Type, List<object>> _cache = new Dictionary<Type, List<object>>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value has no type to list, so it yields null.
            if (value == null) return null;
            var enumType = value.GetType();

            if (!_cache.ContainsKey(enumType))
            {
                var fields = enumType.GetFields().Where(field => field.IsLiteral);
                var values = new List<object>();

                foreach (var field in fields)
                {
                    var customAttributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    // The list can mix strings and enum values when only some constants carry a
                    // description.
                    values.Add(customAttributes.Length > 0 ? customAttributes[0].Description : field.GetValue(value));
                }

                _cache[enumType] = values;
            }

            return _cache[enumType];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("One-Way Converter");
        }
    }
}
