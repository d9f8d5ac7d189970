// Stands in for ReactiveUI.WPF's change observation of dependency properties (TextBox.Text,
// Window.ViewModel...), which WhenAnyValue and Bind use on views.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using Expression = System.Linq.Expressions.Expression;

namespace ReactiveUI
{
    public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
    {
        public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false)
        {
            if (!typeof(DependencyObject).GetTypeInfo().IsAssignableFrom(type.GetTypeInfo()))
            {
                return 0;
            }

            return FindDependencyProperty(type, propertyName) != null ? 4 : 0;
        }

        public IObservable<IObservedChange<object, object>> GetNotificationForProperty(object sender, Expression expression, string propertyName, bool beforeChanged = false, bool suppressWarnings = false)
        {
            var type = sender.GetType();
            var property = FindDependencyProperty(type, propertyName);
            var descriptor = DependencyPropertyDescriptor.FromProperty(property, type);

            return Observable.Create<IObservedChange<object, object>>(observer =>
            {
                EventHandler handler = (_, _) => observer.OnNext(new ObservedChange<object, object>(sender, expression, default));
                descriptor.AddValueChanged(sender, handler);
                return () => descriptor.RemoveValueChanged(sender, handler);
            });
        }

        private static DependencyProperty FindDependencyProperty(Type type, string propertyName)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(propertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (field?.GetValue(null) is DependencyProperty property)
                {
                    return property;
                }
            }

            return null;
        }
    }
}
