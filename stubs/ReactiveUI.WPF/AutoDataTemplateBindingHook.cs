// Stands in for ReactiveUI.WPF's item template hook: an ItemsControl bound to view models with no
// template of its own shows each item through a ViewModelViewHost (the view registered for it).
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ReactiveUI
{
    public class AutoDataTemplateBindingHook : IPropertyBindingHook
    {
        public bool ExecuteHook(object source, object target, Func<IObservedChange<object, object>[]> getCurrentViewModelProperties, Func<IObservedChange<object, object>[]> getCurrentViewProperties, BindingDirection direction)
        {
            var viewProperties = getCurrentViewProperties();
            var last = viewProperties.LastOrDefault();
            if (last?.Sender is not ItemsControl itemsControl)
            {
                return true;
            }

            if (last.GetPropertyName() != nameof(ItemsControl.ItemsSource)
                || itemsControl.ItemTemplate != null
                || itemsControl.ItemTemplateSelector != null
                || !string.IsNullOrEmpty(itemsControl.DisplayMemberPath))
            {
                return true;
            }

            var host = new FrameworkElementFactory(typeof(ViewModelViewHost));
            host.SetBinding(ViewModelViewHost.ViewModelProperty, new Binding());
            itemsControl.ItemTemplate = new DataTemplate { VisualTree = host };
            return true;
        }
    }
}
