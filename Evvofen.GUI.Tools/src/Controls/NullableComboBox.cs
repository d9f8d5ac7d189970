using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Evvofen.GUI.Converters;

namespace Evvofen.GUI.Controls
{
    /// <summary>
    /// A ComboBox whose choice can be cleared: Delete or Backspace sets the selection to none.
    /// </summary>
    public class NullableComboBox : ComboBox
    {
        /// <summary>
        /// Marks the items as enum values: they are shown by their friendly names.
        /// </summary>
        public void SetEnum(bool isEnum)
        {
            if (!isEnum)
            {
                ItemTemplate = null;
                return;
            }
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding { Converter = new EnumToFriendlyNameConverter() });
            ItemTemplate = new DataTemplate { VisualTree = text };
        }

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
