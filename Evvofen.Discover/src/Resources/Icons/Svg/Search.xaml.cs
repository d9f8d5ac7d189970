using System.Windows.Controls;

namespace Evvofen.Discover.Resources.Icons.Svg
{
    /// <summary>
    /// Interaction logic for Search.xaml
    /// </summary>
    public partial class Search
        : SingleColorSvgImage
    {
        /// <summary>
        /// Builds the visual tree from Search.xaml; colour is driven by the inherited SvgBrush and
        /// SvgColor.
        /// </summary>
        public Search()
        {
            InitializeComponent();
        }
    }
}
