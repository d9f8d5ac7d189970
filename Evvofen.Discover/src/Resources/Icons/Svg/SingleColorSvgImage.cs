using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Generic UserControl for all Gloabl COMM Svg icons with a single color
    /// </summary>
    public class SingleColorSvgImage
        : UserControl
    {
        /// <summary>
        /// Svg background Brush
        /// </summary>
        public Brush SvgBrush
        {
            get => (Brush)GetValue(SvgBrushProperty);
            set => SetValue(SvgBrushProperty, value);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SingleColorSvgImage()
        {
        }

        /// <summary>
        /// Dependancy property for SvgBrush
        /// </summary>
        public static readonly DependencyProperty SvgBrushProperty =
            DependencyProperty.Register("SvgBrush",
                typeof(Brush),
                typeof(SingleColorSvgImage),
                new PropertyMetadata(new SolidColorBrush(Colors.White), BrushChanged)); // Goes off when brushproperty is changed

        /// <summary>
        /// Svg Color
        /// </summary>
        public Color SvgColor
        {
            get => (Color)GetValue(SvgColorProperty);
            set => SetValue(SvgColorProperty, value);
        }

        /// <summary>
        /// Dependancy property for SvgColor
        /// </summary>
        public static readonly DependencyProperty SvgColorProperty =
            DependencyProperty.Register("SvgColor",
            typeof(Color),
            typeof(SingleColorSvgImage),
            new PropertyMetadata(ColorChanged));

        /// <summary>
        /// Goes off when brush is changed (DependancyProperty: SvgBrush)
        /// </summary>
        /// <param name="d">PropertyChanged SvgImage</param>
        /// <param name="e">Event</param>
        private static void BrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a SolidColorBrush carries a single colour, so gradient or image brushes leave
            // SvgColor unchanged.
            if (d is SingleColorSvgImage sci && e.NewValue is SolidColorBrush brush)
            {
                // Setting SvgColor raises ColorChanged, which assigns a new brush of the same
                // colour; the loop ends because WPF skips the callback when the new value equals
                // the old one.
                sci.SvgColor = brush.Color;
            }
        }

        /// <summary>
        /// Goes off when color is changed (DependancyProperty: SvgColor)
        /// </summary>
        /// <param name="d">PropertyChanged SvgImage</param>
        /// <param name="e">Event</param>
        private static void ColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Every colour change replaces the brush with a fresh SolidColorBrush, so a brush set
            // from outside is swapped for an equivalent new instance.
            if (d is SingleColorSvgImage sci)
                sci.SvgBrush = new SolidColorBrush((Color)e.NewValue);
        }
    }
}
