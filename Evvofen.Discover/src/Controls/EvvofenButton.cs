/*
 * Adds a CornerRadius dependency property to the standard button so styles and templates can set
 * or bind the corner rounding.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Controls
{
    public class EvvofenButton : Button
    {
        public static readonly DependencyProperty CornerRadiusProperty;

        static EvvofenButton()
        {
            // The default is a zero CornerRadius, which gives square corners until a value is set.
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(EvvofenButton), new PropertyMetadata(new CornerRadius()));
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
