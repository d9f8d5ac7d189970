// Stands in for ReactiveUI.Events.WPF: element.Events().X is the element's X event as an observable.
// Only the events Discover observes: Window.Closing, ButtonBase.Click, UIElement.MouseDown and
// MouseLeftButtonDown.
using System.ComponentModel;
using System.Reactive.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace System.Windows
{
    public static class EventExtensions
    {
        public static RxUIElementEvents Events(this UIElement item) => new RxUIElementEvents(item);

        public static RxWindowEvents Events(this Window item) => new RxWindowEvents(item);

        public static RxButtonBaseEvents Events(this ButtonBase item) => new RxButtonBaseEvents(item);
    }

    public class RxUIElementEvents
    {
        private readonly UIElement _data;

        public RxUIElementEvents(UIElement data)
        {
            _data = data;
        }

        public IObservable<MouseButtonEventArgs> MouseDown =>
            Observable.FromEvent<MouseButtonEventHandler, MouseButtonEventArgs>(h => (_, e) => h(e), x => _data.MouseDown += x, x => _data.MouseDown -= x);

        public IObservable<MouseButtonEventArgs> MouseLeftButtonDown =>
            Observable.FromEvent<MouseButtonEventHandler, MouseButtonEventArgs>(h => (_, e) => h(e), x => _data.MouseLeftButtonDown += x, x => _data.MouseLeftButtonDown -= x);
    }

    public class RxWindowEvents : RxUIElementEvents
    {
        private readonly Window _data;

        public RxWindowEvents(Window data)
            : base(data)
        {
            _data = data;
        }

        public IObservable<CancelEventArgs> Closing =>
            Observable.FromEvent<CancelEventHandler, CancelEventArgs>(h => (_, e) => h(e), x => _data.Closing += x, x => _data.Closing -= x);
    }

    public class RxButtonBaseEvents : RxUIElementEvents
    {
        private readonly ButtonBase _data;

        public RxButtonBaseEvents(ButtonBase data)
            : base(data)
        {
            _data = data;
        }

        public IObservable<RoutedEventArgs> Click =>
            Observable.FromEvent<RoutedEventHandler, RoutedEventArgs>(h => (_, e) => h(e), x => _data.Click += x, x => _data.Click -= x);
    }
}
