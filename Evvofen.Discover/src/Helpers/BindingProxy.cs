/*
 * Holds any object in a bindable Data dependency property on an element that starts collapsed, so
 * it takes no layout space.
 */
using System.Windows;

namespace Evvofen.Discover.Helpers
{
    public class BindingProxy : FrameworkElement
    {
        public BindingProxy()
        {
            Visibility = Visibility.Collapsed;
        }

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));
    }
}
