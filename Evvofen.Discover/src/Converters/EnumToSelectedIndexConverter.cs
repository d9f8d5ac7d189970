/*
 * Maps an enum value to its position among the type's constants and back again, for selectors that
 * bind by index, with positions following the order EnumHelper.GetValues returns.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace Evvofen.Discover.Converters
{
    public class EnumToSelectedIndexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                var valueType = value.GetType();
                if (valueType.IsInstanceOfType(typeof(Nullable)))
                {
                    valueType = Nullable.GetUnderlyingType(valueType);
                }

                var values = EnumHelper.GetValues(valueType);
                // Compares numeric values as Int32, so for enum {A = 0, B = 5, C = 7} the value C
                // gives index 2, while a value that matches no constant ends at -1.
                for (var i = 0; i < values.Length; i++)
                {
                    if (values.Length <= i || (Int32)values[i] != (Int32)value) continue;
                    return i;
                }
            }

            return -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            var type = targetType;
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Nullable<>)))
            {
                type = Nullable.GetUnderlyingType(type);
            }

            if (type != null)
            {
                var values = type
                    .GetFields()
                    .Where(field => field.IsLiteral)
                    .ToList();

                // Turns the index back into a raw value, so index 2 in the example reads 7 from C,
                // and the loop below then returns the enum member whose Int32 value is 7.
                var selected = (int)values[(int)value].GetRawConstantValue();

                foreach (var item in Enum.GetValues(type))
                {
                    if ((int) item != selected) continue;
                    return item;
                }
            }

            return Enum.Parse(type ?? typeof(object), value.ToString(), true);
        }
    }
}
