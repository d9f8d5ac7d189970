// Stand-in for the toolkit DataForm's enums, event argument classes and ValidationSummary.
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace System.Windows.Controls
{
    [Flags]
    public enum DataFormCommandButtonsVisibility
    {
        None = 0,
        Add = 1,
        Delete = 2,
        Edit = 4,
        Navigation = 8,
        Commit = 16,
        Cancel = 32,
        All = Add | Delete | Edit | Navigation | Commit | Cancel
    }

    public enum DataFormEditAction
    {
        Commit,
        Cancel
    }

    public enum DataFieldDescriptionViewerPosition
    {
        Auto,
        BesideContent,
        BesideLabel
    }

    public class DataFormEditEndingEventArgs : CancelEventArgs
    {
        public DataFormEditEndingEventArgs(DataFormEditAction editAction)
        {
            EditAction = editAction;
        }

        public DataFormEditAction EditAction { get; }
    }

    public class DataFormEditEndedEventArgs : EventArgs
    {
        public DataFormEditEndedEventArgs(DataFormEditAction editAction)
        {
            EditAction = editAction;
        }

        public DataFormEditAction EditAction { get; }
    }

    public class DataFormContentLoadEventArgs : EventArgs
    {
        public DataFormContentLoadEventArgs(FrameworkElement content)
        {
            Content = content;
        }

        public FrameworkElement Content { get; }
    }

    public class DataFormAutoGeneratingFieldEventArgs : CancelEventArgs
    {
        public DataFormAutoGeneratingFieldEventArgs(string propertyName, Type propertyType, DataField field)
        {
            PropertyName = propertyName;
            PropertyType = propertyType;
            Field = field;
        }

        public string PropertyName { get; }
        public Type PropertyType { get; }
        public DataField Field { get; set; }
    }

    [Flags]
    public enum ValidationSummaryFilters
    {
        None = 0,
        ObjectErrors = 1,
        PropertyErrors = 2,
        All = ObjectErrors | PropertyErrors
    }

    public class ValidationSummaryItem
    {
        public ValidationSummaryItem(string messageHeader, string message)
        {
            MessageHeader = messageHeader;
            Message = message;
        }

        public string MessageHeader { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(MessageHeader) ? Message : MessageHeader + ": " + Message;
        }
    }

    /// <summary>Lists the errors of the last validation.</summary>
    public class ValidationSummary : ItemsControl
    {
        public ValidationSummary()
        {
            ItemsSource = Errors;
        }

        public ValidationSummaryFilters Filter { get; set; } = ValidationSummaryFilters.All;

        public ObservableCollection<ValidationSummaryItem> Errors { get; } = new ObservableCollection<ValidationSummaryItem>();
    }
}
