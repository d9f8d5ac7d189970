/*
 * Code-behind for an icon control that loads its XAML markup and inherits the single-color brush
 * and color properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for SizeSmall.xaml
    /// </summary>
    public partial class SizeSmall
        : SingleColorSvgImage
    {
        public SizeSmall()
        {
            InitializeComponent();
        }
    }
}
