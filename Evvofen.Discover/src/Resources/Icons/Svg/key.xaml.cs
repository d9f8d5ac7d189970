/*
 * Icon control based on SingleColorSvgImage; InitializeComponent builds its content from the
 * matching XAML.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Key
    /// </summary>
    public partial class Key : SingleColorSvgImage {
        
        public Key() {
            InitializeComponent();
        }
    }
}
