// Stand-in for the toolkit's DataField: a label, an optional description and the editing content.
using System.Windows.Data;

namespace System.Windows.Controls
{
    public class DataField : Control
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(DataField), new PropertyMetadata(null));

        public static readonly DependencyProperty LabelProperty =
            DependencyProperty.Register("Label", typeof(object), typeof(DataField), new PropertyMetadata(null));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(object), typeof(DataField), new PropertyMetadata(null));

        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(DataField), new PropertyMetadata(false));

        public static readonly DependencyProperty IsFieldGroupProperty =
            DependencyProperty.RegisterAttached("IsFieldGroup", typeof(bool), typeof(DataField), new PropertyMetadata(false));

        public DataField()
        {
            var panel = new FrameworkElementFactory(typeof(DockPanel));
            var label = new FrameworkElementFactory(typeof(Label));
            label.SetValue(DockPanel.DockProperty, Dock.Left);
            label.SetBinding(ContentControl.ContentProperty, new Binding("Label") { RelativeSource = RelativeSource.TemplatedParent });
            label.SetBinding(ToolTipProperty, new Binding("Description") { RelativeSource = RelativeSource.TemplatedParent });
            panel.AppendChild(label);
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { RelativeSource = RelativeSource.TemplatedParent });
            panel.AppendChild(content);
            Template = new ControlTemplate(typeof(DataField)) { VisualTree = panel };
        }

        public FrameworkElement Content
        {
            get { return (FrameworkElement)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public object Description
        {
            get { return GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public DataFieldDescriptionViewerPosition DescriptionViewerPosition { get; set; }

        public static bool GetIsFieldGroup(DependencyObject element)
        {
            return (bool)element.GetValue(IsFieldGroupProperty);
        }

        public static void SetIsFieldGroup(DependencyObject element, bool value)
        {
            element.SetValue(IsFieldGroupProperty, value);
        }
    }
}
