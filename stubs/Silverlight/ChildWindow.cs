// Stand-in for Silverlight's System.Windows.Controls.ChildWindow: a window over the application's
// main window, shown without blocking; setting DialogResult closes it (WPF only allows that for
// windows shown with ShowDialog, so the result is kept here).
namespace System.Windows.Controls
{
    public class ChildWindow : Window
    {
        private bool? dialogResult;

        public ChildWindow()
        {
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ShowInTaskbar = false;
        }

        /// <summary>The user's answer; setting it closes the window.</summary>
        public new bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                Close();
            }
        }

        public new void Show()
        {
            var main = Application.Current?.MainWindow;
            if (main != null && !ReferenceEquals(main, this) && main.IsLoaded)
                Owner = main;
            base.Show();
        }
    }
}
