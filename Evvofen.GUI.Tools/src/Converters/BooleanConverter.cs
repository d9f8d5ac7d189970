using System;
using System.Globalization;
using System.Windows.Data;

namespace Evvofen.GUI.Converters
{
    /// <summary>
    /// Maps true, false and null to the values a subclass sets (brushes, visibilities...).
    /// </summary>
    public class BooleanConverter : IValueConverter
    {
        public object TrueValue { get; set; }

        public object FalseValue { get; set; }

        public object NullValue { get; set; }

        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return NullValue;
            return value is bool && (bool)value ? TrueValue : FalseValue;
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Equals(value, TrueValue))
                return true;
            if (Equals(value, FalseValue))
                return false;
            return null;
        }
    }
}
