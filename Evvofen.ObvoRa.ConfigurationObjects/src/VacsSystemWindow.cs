using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Window that shows a new system for the user to name, with OK and Cancel.
    /// </summary>
    public class VacsSystemWindow : Window
    {
        private VacsSystemWindow(IController system)
        {
            Title = "New System";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            DataContext = system;

            var description = new TextBox { MinWidth = 240, Margin = new Thickness(0, 4, 0, 8) };
            description.SetBinding(TextBox.TextProperty, new Binding("Description") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 75, Margin = new Thickness(0, 0, 8, 0) };
            ok.Click += (s, e) => DialogResult = true;
            var cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 75 };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = "Description" });
            panel.Children.Add(description);
            panel.Children.Add(buttons);
            Content = panel;
        }

        /// <summary>
        /// Shows <paramref name="system"/> and answers with it when the user confirms, or null
        /// when the window is cancelled.
        /// </summary>
        public static Task<T> ShowNewAsync<T>(T system) where T : class, IController
        {
            var window = new VacsSystemWindow(system);
            return Task.FromResult(window.ShowDialog() == true ? system : null);
        }
    }
}
