/*
 * Icon control based on SingleColorSvgImage; the constructor builds its content from the matching
 * XAML.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// DeviceLog
    /// </summary>
    public partial class DeviceLog : SingleColorSvgImage {
        
        public DeviceLog() {
            InitializeComponent();
        }
    }
}
