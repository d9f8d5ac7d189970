/*
 * Icon control deriving from SingleColorSvgImage; construction loads the content declared in its
 * XAML.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Locate
    /// </summary>
    public partial class Locate : SingleColorSvgImage {
        
        public Locate() {
            InitializeComponent();
        }
    }
}
