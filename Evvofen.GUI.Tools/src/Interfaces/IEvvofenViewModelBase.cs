using System.ComponentModel;
using System.Linq.Expressions;
using System;

namespace Evvofen.GUI.Interfaces
{
    /// <summary>
    /// What every editable view model offers to its owners and to the screens: a display text,
    /// change notification that others can raise, the edit transaction and error reporting.
    /// </summary>
    public interface IEvvofenViewModelBase : INotifyPropertyChanged, IEditableObject, IDataErrorInfo
    {
        string DisplayString { get; }

        bool IsEditing { get; }

        void RaisePropertyChanged(string propertyName = null);

        void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression);
    }
}
