/*
 * Code-behind for an icon control that only loads its XAML and inherits the shared brush and color
 * properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for Reboot.xaml
    /// </summary>
    public partial class Reboot
        : SingleColorSvgImage
    {
        public Reboot()
        {
            InitializeComponent();
        }
    }
}
