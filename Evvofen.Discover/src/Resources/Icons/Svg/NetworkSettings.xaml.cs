/*
 * Code-behind for an icon control that only loads its XAML and inherits the shared brush and color
 * properties.
 */
using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for NetworkSettings.xaml
    /// </summary>
    public partial class NetworkSettings
        : SingleColorSvgImage
    {
        public NetworkSettings()
        {
            InitializeComponent();
        }
    }
}
