/*
 * Exposes a template column's visibility as a registered dependency property, so that it can be
 * the target of a binding. Whenever BindableVisibility changes, the property-changed callback
 * copies the new value onto the column's own Visibility. The constructor gives BindableVisibility
 * an explicit local value of Visible.
 */
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public class BindableDataGridTemplateColumn : DataGridTemplateColumn
    {
        public BindableDataGridTemplateColumn()
	        : base()
        {
            BindableVisibility = Visibility.Visible;
        }

        public Visibility BindableVisibility
        {
            get { return (Visibility)GetValue(BindableVisibilityProperty); }
            set { SetValue(BindableVisibilityProperty, value); }
        }

        public static readonly DependencyProperty BindableVisibilityProperty =
            DependencyProperty.Register("BindableVisibility",
            typeof(Visibility), typeof(BindableDataGridTemplateColumn),
            new PropertyMetadata(new PropertyChangedCallback(VisibilityChanged)));

        private static void VisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DataGridTemplateColumn control = obj as DataGridTemplateColumn;
            if (control != null)
            {
                // Only the new value is applied. Visibility is never read back into
                // BindableVisibility, so setting Visibility directly leaves the two properties out
                // of step.
                control.Visibility = (Visibility)e.NewValue;
            }
        }
    }
}
