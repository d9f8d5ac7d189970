/*
 * Icon control deriving from SingleColorSvgImage; construction loads its XAML-defined content via
 * InitializeComponent.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Connect
    /// </summary>
    public partial class Connect : SingleColorSvgImage {
        
        public Connect() {
            InitializeComponent();
        }
    }
}
