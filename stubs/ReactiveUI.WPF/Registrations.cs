// Stands in for ReactiveUI.WPF's platform registrations: ReactiveUI's RxApp finds this class by
// name when it starts and lets it register the WPF services below.
using System;
using System.Reactive.Concurrency;
using Splat;

namespace ReactiveUI.Wpf
{
    public class Registrations : IWantsToRegisterStuff
    {
        public void Register(Action<Func<object>, Type> registerFunction)
        {
            registerFunction(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
            registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));
            registerFunction(() => new BooleanToVisibilityTypeConverter(), typeof(IBindingTypeConverter));
            registerFunction(() => new AutoDataTemplateBindingHook(), typeof(IPropertyBindingHook));

            if (!ModeDetector.InUnitTestRunner())
            {
                UseDispatcher();
            }
        }

        // Kept apart so that no WPF type is touched under a unit test runner.
        private static void UseDispatcher()
        {
            RxApp.MainThreadScheduler = new WaitForDispatcherScheduler(() => DispatcherScheduler.Current);
        }
    }
}
