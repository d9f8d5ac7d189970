namespace Evvofen.Discover.Resources.Icons.Svg {
    
    /// <summary>
    /// Import
    /// </summary>
    public partial class Import : Evvofen.Discover.SingleColorSvgImage {
        
        public Import() {
            // Loads the XAML markup that goes with this partial class.
            InitializeComponent();
        }
    }
}
