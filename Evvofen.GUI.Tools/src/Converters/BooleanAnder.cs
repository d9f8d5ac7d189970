/*
 * Combines several bound values with a logical AND for a multi-binding, giving a bool or, when the
 * target is Visibility, Visible or Collapsed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Evvofen.GUI.Tools.Converters
{
    public class BooleanAnder : Evvofen.GUI.Tools.MultiBinding.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty array gives false or Collapsed, so a binding with no inputs hides its
            // target instead of showing it.
            if (values != null && !values.Any())
            {
                if (targetType == typeof(Visibility))
                    return Visibility.Collapsed;

                return false;
            }

            // Any non-null value that is not a bool becomes null through the as-cast and counts as true.
            if (targetType == typeof(Visibility))
                return values.All(val => (val as bool?) != false) ? Visibility.Visible : Visibility.Collapsed;
            else
                return values.All(val => (val as bool?) != false);

        }

        /// <summary>
        /// Converting back is not supported, so bind one way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
