/*
 * Icon control based on SingleColorSvgImage whose constructor loads the content declared in its
 * XAML.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// EventLog
    /// </summary>
    public partial class EventLog : SingleColorSvgImage {
        
        public EventLog() {
            InitializeComponent();
        }
    }
}
