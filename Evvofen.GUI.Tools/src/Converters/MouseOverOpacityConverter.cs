/*
 * Turns a mouse-over flag into an opacity. The single-value form returns a fixed 0.8 or 1.0, while
 * the multi-value form dims a bound base opacity by a factor of 0.8 when the second value is true.
 * Converting back yields null in both forms.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Linq;
using Evvofen.GUI.Tools.MultiBinding;
using IMultiValueConverter = Evvofen.GUI.Tools.MultiBinding.IMultiValueConverter;

namespace Evvofen.GUI.Tools.Converters
{
    public class MouseOverOpacityConverter : IValueConverter, IMultiValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var defaultopacity = 1.0;

            // The parameter only takes effect when it is boxed as float or double, and only when
            // the value is not a bool or the target is neither float nor double.
            if (parameter != null)
            {
                if (parameter is float || parameter is double)
                {
                    defaultopacity = System.Convert.ToDouble(parameter);
                }
            }

            //typed as: Opacity="{Binding Converter={StaticResource MouseOverOpacityConverter},RelativeSource={RelativeSource AncestorType=ListBoxItem},ConverterParameter=0.6,Path=IsMouseOver}"
            if (targetType == typeof(float) || targetType == typeof(double))
            {
                // A true flag gives 0.8 and false gives 1.0, whatever the parameter holds.
                if (value is bool)
                {
                    return (bool)value ? 0.8 : 1.0;
                }
            }

            return defaultopacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any target type other than double gets null.
            if (targetType == typeof(double))
            {
                double defaultopacity = 1.0;

                try
                {
                    //values - depends on the size
                    if (values.Any() && values[0] is double)
                    {
                        defaultopacity = (double)values[0];
                    }

                    // Example: values {0.5, true} give 0.5 × 0.8 = 0.4, while {0.5, false} or a
                    // missing second value give 0.5. A first value that is not a double leaves the
                    // base at 1.0.
                    if (values.Length > 1 && values[1] is bool)
                    {
                        return (bool)values[1] ? defaultopacity * 0.8 : defaultopacity;
                    }
                }
                catch
                {
                    //nothing
                }

                return defaultopacity;
            }
            else
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
