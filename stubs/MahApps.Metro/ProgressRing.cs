// Stands in for MahApps.Metro's ProgressRing: a busy indicator shown while IsActive is true
// (drawn here as an indeterminate progress bar).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class ProgressRing : Control
    {
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(ProgressRing),
                new FrameworkPropertyMetadata(true, (d, e) => ((ProgressRing)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public ProgressRing()
        {
            var bar = new FrameworkElementFactory(typeof(ProgressBar));
            bar.SetValue(ProgressBar.IsIndeterminateProperty, true);
            bar.SetValue(MinWidthProperty, 60.0);
            bar.SetValue(MinHeightProperty, 8.0);
            Template = new ControlTemplate(typeof(ProgressRing)) { VisualTree = bar };
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
