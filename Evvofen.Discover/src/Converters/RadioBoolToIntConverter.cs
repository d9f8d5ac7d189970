using System;
using System.Globalization;
using ReactiveUI;
using Splat;

namespace Evvofen.Discover.Converters
{
    /// <summary>
    /// One converter for both WPF bindings and ReactiveUI bindings: an int option value against
    /// each radio button's own number.
    /// </summary>
    public class RadioBoolToIntConverter : System.Windows.Data.IValueConverter, IBindingTypeConverter, IEnableLogger
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;
            var val = (int) value;


            // True only for the button whose parameter equals the current value; for example,
            // value 2 and parameter "2" give true.
            return (parameter != null && val == int.Parse(parameter.ToString()));
        }

        /// <summary>
        /// Checking a button gives its parameter back, so the source value becomes that button's
        /// number; unchecking leaves the source as it is.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? parameter : System.Windows.Data.Binding.DoNothing;
        }

        #endregion

        #region IBindingTypeConverter Members

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if ((fromType == typeof(bool) || fromType == typeof(bool?)) && toType == typeof(int))
            {
                // Affinity above zero lets ReactiveUI pick this converter for bool and int pairs.
                return 4;
            }

            if (fromType == typeof(int) && (toType == typeof(bool) || toType == typeof(bool?)))
            {
                return 4;
            }

            return 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            if (conversionHint is int hint)
            {
                if ((toType == typeof(bool?) || toType == typeof(bool)) && from is int i)
                {
                    result = i == hint;
                    return true;
                }

                // Only a checked button gives its hint; unchecking gives nothing, so the source
                // keeps the newly chosen option.
                if (toType == typeof(int) && from is bool b && b)
                {
                    result = hint;
                    return true;
                }
            }

            result = null;
            return false;
        }

        #endregion
    }
}
