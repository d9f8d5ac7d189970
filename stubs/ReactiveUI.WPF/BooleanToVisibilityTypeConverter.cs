// Stands in for ReactiveUI.WPF's bool <-> Visibility binding converter.
using System;
using System.Windows;

namespace ReactiveUI
{
    public class BooleanToVisibilityTypeConverter : IBindingTypeConverter
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType == typeof(bool) && toType == typeof(Visibility))
            {
                return 10;
            }

            return fromType == typeof(Visibility) && toType == typeof(bool) ? 10 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            if (toType == typeof(Visibility))
            {
                result = from is true ? Visibility.Visible : Visibility.Collapsed;
                return true;
            }

            result = from is Visibility.Visible;
            return true;
        }
    }
}
