/*
 * Icon control deriving from SingleColorSvgImage; InitializeComponent loads its XAML-declared
 * content on construction.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Export
    /// </summary>
    public partial class Export : SingleColorSvgImage {
        
        public Export() {
            InitializeComponent();
        }
    }
}
