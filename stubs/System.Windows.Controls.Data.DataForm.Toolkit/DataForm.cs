// Stand-in for the toolkit's DataForm: shows CurrentItem as one generated DataField per public
// property (text box, check box, or read-only text), with a validation summary and commit/cancel
// buttons that run the item's IEditableObject edit.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace System.Windows.Controls
{
    public class DataForm : ContentControl
    {
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(DataForm), new PropertyMetadata(null, (d, e) => ((DataForm)d).CurrentItemChanged()));

        private readonly StackPanel fieldsPanel = new StackPanel();
        private readonly ValidationSummary summary = new ValidationSummary();
        private readonly Button commitButton = new Button { Name = "CommitButton", Content = "OK" };
        private readonly Button cancelButton = new Button { Name = "CancelButton", Content = "Cancel" };

        public DataForm()
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(commitButton);
            buttons.Children.Add(cancelButton);
            commitButton.Click += (s, e) => CommitEdit();
            cancelButton.Click += (s, e) => CancelEdit();

            var layout = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel.SetDock(summary, Dock.Bottom);
            layout.Children.Add(buttons);
            layout.Children.Add(summary);
            layout.Children.Add(new ScrollViewer { Content = fieldsPanel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            Content = layout;
        }

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public bool AutoGenerateFields { get; set; } = true;

        public bool AutoEdit { get; set; }

        public bool AutoCommit { get; set; }

        public DataFormCommandButtonsVisibility CommandButtonsVisibility
        {
            get { return commandButtonsVisibility; }
            set
            {
                commandButtonsVisibility = value;
                commitButton.Visibility = value.HasFlag(DataFormCommandButtonsVisibility.Commit) ? Visibility.Visible : Visibility.Collapsed;
                cancelButton.Visibility = value.HasFlag(DataFormCommandButtonsVisibility.Cancel) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private DataFormCommandButtonsVisibility commandButtonsVisibility = DataFormCommandButtonsVisibility.All;

        private void CurrentItemChanged()
        {
            OnCurrentItemChanged(EventArgs.Empty);
            GenerateFields();
        }

        private void GenerateFields()
        {
            fieldsPanel.Children.Clear();
            summary.Errors.Clear();
            var item = CurrentItem;
            fieldsPanel.DataContext = item;
            if (item == null || !AutoGenerateFields)
                return;

            foreach (var property in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var field = new DataField { Label = property.Name, IsReadOnly = !property.CanWrite, Content = CreateContent(property) };
                var args = new DataFormAutoGeneratingFieldEventArgs(property.Name, property.PropertyType, field);
                OnAutoGeneratingField(args);
                if (args.Cancel || args.Field == null)
                    continue;
                if (!fieldsPanel.Children.Contains(args.Field))
                    fieldsPanel.Children.Add(args.Field);
            }
            OnContentLoaded(new DataFormContentLoadEventArgs(fieldsPanel));
        }

        private static FrameworkElement CreateContent(PropertyInfo property)
        {
            var writable = property.CanWrite && property.GetSetMethod() != null;
            var binding = new Binding(property.Name)
            {
                Mode = writable ? BindingMode.TwoWay : BindingMode.OneWay,
                ValidatesOnDataErrors = true,
                NotifyOnValidationError = true
            };
            if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?))
            {
                var box = new CheckBox { IsEnabled = writable, IsThreeState = property.PropertyType == typeof(bool?) };
                box.SetBinding(ToggleButtonIsCheckedProperty, binding);
                return box;
            }
            var text = new TextBox { IsReadOnly = !writable };
            text.SetBinding(TextBox.TextProperty, binding);
            return text;
        }

        private static readonly DependencyProperty ToggleButtonIsCheckedProperty = Primitives.ToggleButton.IsCheckedProperty;

        /// <summary>
        /// Validates CurrentItem: a ValidatingItem handler that cancels has validated the item
        /// itself; otherwise the item's validation attributes are checked and the errors listed.
        /// </summary>
        public bool ValidateItem()
        {
            summary.Errors.Clear();
            var args = new CancelEventArgs();
            OnValidatingItem(args);
            if (args.Cancel || CurrentItem == null)
                return true;

            var results = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            Validator.TryValidateObject(CurrentItem, new ValidationContext(CurrentItem, null, null), results, true);
            foreach (var result in results)
                summary.Errors.Add(new ValidationSummaryItem(result.MemberNames.FirstOrDefault(), result.ErrorMessage));
            return results.Count == 0;
        }

        private void CommitEdit()
        {
            var ending = new DataFormEditEndingEventArgs(DataFormEditAction.Commit);
            OnItemEditEnding(ending);
            if (ending.Cancel || !ValidateItem())
                return;
            (CurrentItem as IEditableObject)?.EndEdit();
            OnItemEditEnded(new DataFormEditEndedEventArgs(DataFormEditAction.Commit));
        }

        private void CancelEdit()
        {
            var ending = new DataFormEditEndingEventArgs(DataFormEditAction.Cancel);
            OnItemEditEnding(ending);
            if (ending.Cancel)
                return;
            (CurrentItem as IEditableObject)?.CancelEdit();
            OnItemEditEnded(new DataFormEditEndedEventArgs(DataFormEditAction.Cancel));
        }

        public event EventHandler<DataFormAutoGeneratingFieldEventArgs> AutoGeneratingField;
        public event EventHandler<DataFormEditEndingEventArgs> EditEnding;
        public event EventHandler<DataFormEditEndedEventArgs> EditEnded;
        public event EventHandler<DataFormContentLoadEventArgs> ContentLoaded;
        public event EventHandler<CancelEventArgs> ValidatingItem;
        public event EventHandler CurrentItemChangedEvent;

        protected virtual void OnAutoGeneratingField(DataFormAutoGeneratingFieldEventArgs e)
        {
            AutoGeneratingField?.Invoke(this, e);
        }

        protected virtual void OnItemEditEnding(DataFormEditEndingEventArgs e)
        {
            EditEnding?.Invoke(this, e);
        }

        protected virtual void OnItemEditEnded(DataFormEditEndedEventArgs e)
        {
            EditEnded?.Invoke(this, e);
        }

        protected virtual void OnContentLoaded(DataFormContentLoadEventArgs e)
        {
            ContentLoaded?.Invoke(this, e);
        }

        protected virtual void OnValidatingItem(CancelEventArgs e)
        {
            ValidatingItem?.Invoke(this, e);
        }

        protected virtual void OnCurrentItemChanged(EventArgs e)
        {
            CurrentItemChangedEvent?.Invoke(this, e);
        }
    }
}
