/*
 * Registers services, converters and view models in Splat's locator at startup, and disposes the
 * update manager at exit. Constants are built at registration, lazy singletons on first resolve,
 * and plain Register factories on every resolve. Registration also copies the IPX connection
 * timeout from settings, wires views to their view models by reflection, and routes unhandled
 * ReactiveUI errors to ExceptionHandler. Any failure is logged and rethrown, so it escapes the App
 * constructor and reaches Main's catch.
 */
using Evvofen.Discover.Converters;
using Evvofen.Discover.Repositories;
using Evvofen.Discover.Repositories.Operations;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.ObvoRa.Devices.Discovery;
using Evvofen.ObvoRa.Devices.IPX;
using ReactiveUI;
using Splat;
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using Logger = Evvofen.ObvoRa.Logging.Logger;

namespace Evvofen.Discover
{
    public static class Bindings
    {
        public static void RegisterDependencies()
        {
            try
            {
                // Converters 
                Locator.CurrentMutable.RegisterConstant(new RadioBoolToIntConverter(), typeof(IBindingTypeConverter));
                /// Singletons
                Locator.CurrentMutable.RegisterConstant(new DeviceFactory(), typeof(IDeviceFactory));
                // RegisterConstant builds the object right away, so its constructor runs during
                // startup.
                Locator.CurrentMutable.RegisterConstant(new OperationsStore(), typeof(IOperationsStore));
                Locator.CurrentMutable.RegisterConstant(new LocalFirmwareSource(), typeof(IFirmwareSource));
                Locator.CurrentMutable.RegisterConstant(new SquirrelUpdateManager(), typeof(IAppUpdateManager));
                /// Lazy
                Locator.CurrentMutable.RegisterLazySingleton(() => new SerilogLogger(), typeof(Splat.ILogger));
                Locator.CurrentMutable.RegisterLazySingleton(() => new DeviceDiscoverer("http://localhost:17436/dante"), typeof(IDeviceDiscoverer));
                Locator.CurrentMutable.RegisterLazySingleton(() => new LocalNetworkAdapterRepository(), typeof(INetworkAdapterRepository));

                /// Non sigleton
                Locator.CurrentMutable.Register(() => new ConfigFileParser(), typeof(IConfigFileParser));
                Locator.CurrentMutable.Register(() => new CsvSerializer(), typeof(ICsvSerializer));

                // VMs  
                Locator.CurrentMutable.Register(() => new MainViewModel());
                // These view models are registered with a null constructor argument, so resolving
                // them through the locator always passes null.
                Locator.CurrentMutable.Register(() => new ImportConfigViewModel(null));
                Locator.CurrentMutable.Register(() => new InputChannelDeviceViewModel(null));
                Locator.CurrentMutable.Register(() => new OutputChannelsViewModel(null));
                Locator.CurrentMutable.Register(() => new StatusViewModel(new ObservableCollection<StatusEventViewModel>()));
                Locator.CurrentMutable.Register(() => new UsernamePasswordViewModel());
                Locator.CurrentMutable.Register(() => new ConfigEntryViewModel());
                Locator.CurrentMutable.Register(() => new NetworkAdapterViewModel());
                Locator.CurrentMutable.Register(() => new UpdateFirmwareViewModel(null));
                Locator.CurrentMutable.Register(() => new SetNetworkPropertiesViewModel());

                // The setting is read once here. Changing it later does not affect this static
                // value until RegisterDependencies runs again.
                IPXConnectionDevice.ConnectionTimeoutSeconds = Evvofen.Discover.Properties.Settings.Default.IPXConnectionTimeoutSeconds;

                // GetCallingAssembly is the assembly of the code calling RegisterDependencies,
                // which is App here. Views in that assembly are scanned.
                Locator.CurrentMutable.RegisterViewsForViewModels(Assembly.GetCallingAssembly());

                RxApp.DefaultExceptionHandler = new ExceptionHandler();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // The bare throw keeps the original stack trace for Main's handler.
                throw;
            }
        }

        public static void DisposeResources()
        {
            // The as cast gives null if another IAppUpdateManager implementation is registered,
            // and then nothing is disposed.
            var updateManager = Locator.Current.GetService<IAppUpdateManager>() as SquirrelUpdateManager;
            updateManager?.Dispose();
        }

    }
}
