using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using Evvofen.GUI.Interfaces;
using GalaSoft.MvvmLight;

namespace Evvofen.GUI.Tools
{
    /// <summary>
    /// Base of the editable view models: MvvmLight's ViewModelBase with the edit transaction
    /// (passed on to the owned objects), a per-property value cache, and IDataErrorInfo built from
    /// the properties' validation attributes plus the errors added by the view model itself.
    /// </summary>
    public abstract class EvvofenViewModelBase : ViewModelBase, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo
    {
        private readonly Dictionary<string, object> _valueCache = new Dictionary<string, object>();
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();
        private bool _isEditing;

        public abstract string DisplayString { get; }

        /// <summary>
        /// The objects this one owns; an edit started, cancelled or ended here goes on to them.
        /// </summary>
        protected virtual IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { return Enumerable.Empty<IEvvofenViewModelBase>(); }
        }

        public virtual bool IsEditing
        {
            get { return _isEditing; }
        }

        private void SetEditing(bool value)
        {
            if (_isEditing == value) return;
            _isEditing = value;
            RaisePropertyChanged(nameof(IsEditing));
        }

        public virtual void BeginEdit()
        {
            foreach (var owned in OwnedObjects.Where(o => o != null))
                owned.BeginEdit();
            SetEditing(true);
        }

        public virtual void CancelEdit()
        {
            foreach (var owned in OwnedObjects.Where(o => o != null))
                owned.CancelEdit();
            InvalidateCache();
            SetEditing(false);
        }

        public virtual void EndEdit()
        {
            foreach (var owned in OwnedObjects.Where(o => o != null))
                owned.EndEdit();
            SetEditing(false);
        }

        #region Value cache

        private static string NameOf<T>(Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression.Body as MemberExpression
                       ?? (propertyExpression.Body as UnaryExpression)?.Operand as MemberExpression;
            if (body == null)
                throw new ArgumentException("The expression must name a property", nameof(propertyExpression));
            return body.Member.Name;
        }

        protected bool HasCachedValue<T>(Expression<Func<T>> propertyExpression)
        {
            return _valueCache.ContainsKey(NameOf(propertyExpression));
        }

        protected T GetCachedValue<T>(Expression<Func<T>> propertyExpression)
        {
            object value;
            return _valueCache.TryGetValue(NameOf(propertyExpression), out value) ? (T)value : default(T);
        }

        /// <summary>
        /// Caches a value and returns it; caching null drops the cached value.
        /// </summary>
        protected T SetCachedValue<T>(Expression<Func<T>> propertyExpression, T value)
        {
            if (value == null)
                _valueCache.Remove(NameOf(propertyExpression));
            else
                _valueCache[NameOf(propertyExpression)] = value;
            return value;
        }

        protected void InvalidateCache<T>(Expression<Func<T>> propertyExpression)
        {
            _valueCache.Remove(NameOf(propertyExpression));
        }

        protected void InvalidateCache()
        {
            _valueCache.Clear();
        }

        /// <summary>
        /// Replaces the cached value of a looked-up property and notifies it.
        /// </summary>
        protected void Set<T>(Expression<Func<T>> propertyExpression, T value)
        {
            SetCachedValue(propertyExpression, value);
            RaisePropertyChanged(propertyExpression);
        }

        /// <summary>
        /// Stores a changed value in its field and notifies it; an equal value changes nothing.
        /// </summary>
        protected bool Set<T>(Expression<Func<T>> propertyExpression, T value, ref T field)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            RaisePropertyChanged(propertyExpression);
            return true;
        }

        #endregion

        #region Errors

        public void AddError(string propertyName, string message)
        {
            List<string> list;
            if (!_errors.TryGetValue(propertyName, out list))
                _errors[propertyName] = list = new List<string>();
            if (!list.Contains(message))
                list.Add(message);
            RaisePropertyChanged(propertyName);
        }

        protected void RemoveErrors(string propertyName)
        {
            if (_errors.Remove(propertyName))
                RaisePropertyChanged(propertyName);
        }

        /// <summary>True while errors added by <see cref="AddError"/> remain.</summary>
        public bool HasErrors
        {
            get { return _errors.Values.Any(list => list.Any()); }
        }

        public void ClearErrors()
        {
            var names = _errors.Keys.ToList();
            _errors.Clear();
            foreach (var name in names)
                RaisePropertyChanged(name);
        }

        /// <summary>
        /// Notifies a property so that bindings read its value and its errors again.
        /// </summary>
        protected void ValidateNotifyProperty<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(propertyExpression);
        }

        private IEnumerable<string> ErrorsOf(string propertyName)
        {
            List<string> own;
            if (_errors.TryGetValue(propertyName, out own))
                foreach (var message in own)
                    yield return message;

            var property = GetType().GetProperty(propertyName);
            if (property == null || property.GetIndexParameters().Length > 0 || !property.CanRead)
                yield break;
            if (!property.GetCustomAttributes(typeof(ValidationAttribute), true).Any())
                yield break;

            var results = new List<ValidationResult>();
            var context = new ValidationContext(this, null, null) { MemberName = propertyName };
            Validator.TryValidateProperty(property.GetValue(this, null), context, results);
            foreach (var result in results)
                yield return result.ErrorMessage;
        }

        public string this[string columnName]
        {
            get
            {
                if (string.IsNullOrEmpty(columnName))
                    return Error;
                var messages = ErrorsOf(columnName).ToList();
                return messages.Any() ? string.Join(Environment.NewLine, messages) : null;
            }
        }

        public string Error
        {
            get
            {
                var names = GetType().GetProperties()
                    .Where(p => p.GetIndexParameters().Length == 0 && p.GetCustomAttributes(typeof(ValidationAttribute), true).Any())
                    .Select(p => p.Name)
                    .Concat(_errors.Keys)
                    .Distinct();
                var messages = names.SelectMany(ErrorsOf).ToList();
                return messages.Any() ? string.Join(Environment.NewLine, messages) : null;
            }
        }

        #endregion
    }
}
