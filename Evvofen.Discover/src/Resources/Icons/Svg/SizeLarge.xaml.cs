using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for SizeLarge.xaml
    /// </summary>
    public partial class SizeLarge
        : SingleColorSvgImage
    {
        /// <summary>
        /// Builds the visual tree from SizeLarge.xaml; colour is driven by the inherited SvgBrush
        /// and SvgColor.
        /// </summary>
        public SizeLarge()
        {
            InitializeComponent();
        }
    }
}
