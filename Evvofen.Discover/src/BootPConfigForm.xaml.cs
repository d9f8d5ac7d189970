/*
 * A settings window with no logic of its own beyond its XAML, apart from writing user settings to
 * disk whenever it closes.
 */
using Evvofen.Discover.Properties;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.Discover
{
    /// <summary>
    /// Interaction logic for BootPConfigForm.xaml
    /// </summary>
    public partial class BootPConfigForm : Window
    {
        public BootPConfigForm()
        {
            InitializeComponent();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Saves every setting in Settings.Default, not only those this form edits.
            Properties.Settings.Default.Save();
        }
    }
}
