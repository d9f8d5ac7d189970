/*
 * Icon control deriving from SingleColorSvgImage; its constructor loads the paired XAML markup.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Columns
    /// </summary>
    public partial class Columns : SingleColorSvgImage {
        
        public Columns() {
            InitializeComponent();
        }
    }
}
