/*
 * Icon control derived from SingleColorSvgImage; constructing it loads the content declared in its
 * XAML.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// GreenCheckmark
    /// </summary>
    public partial class GreenCheckmark : SingleColorSvgImage {
        
        public GreenCheckmark() {
            InitializeComponent();
        }
    }
}
