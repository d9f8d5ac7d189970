using System.Windows.Controls;
using System.Windows.Input;

namespace Evvofen.GUI.Controls
{
    /// <summary>
    /// A ComboBox whose choice can be cleared: Delete or Backspace sets the selection to none.
    /// </summary>
    public class NullableComboBox : ComboBox
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                SelectedIndex = -1;
                SelectedItem = null;
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
