// Stands in for ReactiveUI.WPF's activation: a FrameworkElement view is active while it is loaded.
using System;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;

namespace ReactiveUI
{
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) =>
            typeof(FrameworkElement).GetTypeInfo().IsAssignableFrom(view.GetTypeInfo()) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is not FrameworkElement element)
            {
                return Observable.Return(false);
            }

            var loaded = Observable.FromEvent<RoutedEventHandler, bool>(
                handler => (_, _) => handler(true),
                h => element.Loaded += h,
                h => element.Loaded -= h);
            var unloaded = Observable.FromEvent<RoutedEventHandler, bool>(
                handler => (_, _) => handler(false),
                h => element.Unloaded += h,
                h => element.Unloaded -= h);

            return Observable.Return(element.IsLoaded)
                             .Concat(loaded.Merge(unloaded))
                             .DistinctUntilChanged();
        }
    }
}
