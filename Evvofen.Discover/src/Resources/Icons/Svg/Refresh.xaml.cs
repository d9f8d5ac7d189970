/*
 * Code-behind for an icon control that only loads its XAML and inherits the shared brush and color
 * properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for Refresh.xaml
    /// </summary>
    public partial class Refresh
        : SingleColorSvgImage
    {
        public Refresh()
        {
            InitializeComponent();
        }
    }
}
