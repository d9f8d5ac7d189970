using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Evvofen.GUI.Converters
{
    /// <summary>
    /// Shows an enum value by its Display name (resource-backed when the attribute names a
    /// resource type), else its Description, else the member name.
    /// </summary>
    public class EnumToFriendlyNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            var type = value.GetType();
            if (!type.IsEnum)
                return value.ToString();

            var member = type.GetField(value.ToString());
            if (member == null)
                return value.ToString();

            var display = member.GetCustomAttributes(typeof(DisplayAttribute), false).OfType<DisplayAttribute>().FirstOrDefault();
            if (display != null)
            {
                var name = display.GetName();
                if (!string.IsNullOrEmpty(name))
                    return name;
            }

            var description = member.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            if (description != null && !string.IsNullOrEmpty(description.Description))
                return description.Description;

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (value == null || !enumType.IsEnum)
                return Binding.DoNothing;

            foreach (var name in Enum.GetNames(enumType))
            {
                var member = Enum.Parse(enumType, name);
                if (Equals(Convert(member, typeof(string), parameter, culture), value))
                    return member;
            }
            return Binding.DoNothing;
        }
    }
}
