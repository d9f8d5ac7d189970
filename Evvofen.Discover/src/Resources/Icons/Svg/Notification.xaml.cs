/*
 * Code-behind for an icon control that loads its XAML markup and inherits the single-color brush
 * and color properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for Notification.xaml
    /// </summary>
    public partial class Notification
        : SingleColorSvgImage
    {
        public Notification()
        {
            InitializeComponent();
        }
    }
}
