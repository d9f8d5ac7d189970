/*
 * Icon control derived from SingleColorSvgImage; the constructor loads its drawing from the paired
 * XAML file.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Firmware
    /// </summary>
    public partial class Firmware : SingleColorSvgImage {
        
        public Firmware() {
            InitializeComponent();
        }
    }
}
