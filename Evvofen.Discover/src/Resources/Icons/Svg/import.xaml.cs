/*
 * Icon control deriving from SingleColorSvgImage; its constructor loads the paired XAML markup.
 */
namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Import
    /// </summary>
    public partial class Import : SingleColorSvgImage {
        
        public Import() {
            InitializeComponent();
        }
    }
}
