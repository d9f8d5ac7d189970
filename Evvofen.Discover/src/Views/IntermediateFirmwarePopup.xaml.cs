using System.Windows;

namespace Evvofen.Discover.Views
{
    /// <summary>
    /// Tells why the chosen firmware file cannot be applied to a device.
    /// </summary>
    public partial class IntermediateFirmwarePopup : Window
    {
        public IntermediateFirmwarePopup()
        {
            InitializeComponent();
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
