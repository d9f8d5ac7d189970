// Stands in for ReactiveUI.WPF's ViewModelViewHost: shows the view that ReactiveUI's view locator
// finds for its ViewModel.
using System.Windows;
using System.Windows.Controls;

namespace ReactiveUI
{
    public class ViewModelViewHost : ContentControl, IViewFor
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register(nameof(ViewModel), typeof(object), typeof(ViewModelViewHost), new PropertyMetadata(null, OnViewModelChanged));

        public object ViewModel
        {
            get => GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (ViewModelViewHost)d;
            if (e.NewValue == null)
            {
                host.Content = null;
                return;
            }

            var view = ViewLocator.Current.ResolveView(e.NewValue);
            if (view == null)
            {
                host.Content = e.NewValue;
                return;
            }

            view.ViewModel = e.NewValue;
            host.Content = view;
        }
    }
}
