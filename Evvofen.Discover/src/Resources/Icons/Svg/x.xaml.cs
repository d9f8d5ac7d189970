/*
 * Icon control based on SingleColorSvgImage; its constructor loads the paired XAML content.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// X
    /// </summary>
    public partial class X : SingleColorSvgImage {
        
        public X() {
            InitializeComponent();
        }
    }
}
