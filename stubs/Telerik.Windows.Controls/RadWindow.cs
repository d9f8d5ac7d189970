// Stand-in for Telerik.Windows.Controls.RadWindow's predefined dialogs: a yes/no confirmation and
// an alert, as WPF message boxes on the application's dispatcher.
using System.Threading.Tasks;
using System.Windows;

namespace Telerik.Windows.Controls
{
    public static class RadWindow
    {
        /// <summary>Asks the user to confirm; true when the answer is OK.</summary>
        public static Task<bool> ConfirmAsync(string content)
        {
            return Task.FromResult(Show(content, MessageBoxButton.OKCancel) == MessageBoxResult.OK);
        }

        public static void Alert(string content)
        {
            Show(content, MessageBoxButton.OK);
        }

        private static MessageBoxResult Show(string content, MessageBoxButton buttons)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
                return dispatcher.Invoke(() => MessageBox.Show(content, string.Empty, buttons));
            return MessageBox.Show(content, string.Empty, buttons);
        }
    }
}
