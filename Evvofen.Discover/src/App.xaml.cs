/*
 * Starts the WPF application only when SingleInstance reports this process as the first one, and
 * sets up shared services before any XAML loads. The constructor initializes logging, makes sure
 * the Dante service is running, registers dependencies, and hooks their disposal to Exit. A later
 * launch calls SignalExternalCommandLineArgs on the running instance, which brings its main window
 * back to the front.
 */
using Evvofen.Discover.Helpers;
using Evvofen.ObvoRa.Logging;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Windows;
using ISingleInstanceApp = Microsoft.Shell.ISingleInstanceApp;
using SingleInstance = Microsoft.Shell.SingleInstance<Evvofen.Discover.App>;

namespace Evvofen.Discover
{
    public partial class App : Application, ISingleInstanceApp
    {
        [STAThread]
        public static void Main()
        {
            try
            {
                // When this returns false, no App is created and Main simply returns.
                if (SingleInstance.InitializeAsFirstInstance("Local\\PelneTorDiscover"))
                {
                    try
                    {
                        // The constructor runs before InitializeComponent, so the registrations in
                        // Bindings already exist when the XAML and its views are loaded.
                        var application = new App();
                        application.InitializeComponent();
                        application.Run();
                    }
                    finally
                    {
                        // Runs even if Run throws, before the outer catch logs the error.
                        SingleInstance.Cleanup();
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // No device is attached to this error, so its Device field is null.
                Messages.SendError($"App error: {e.Message}", null);
            }
        }

        /// <summary>
        /// The arguments are ignored. The running instance only restores and activates its window,
        /// then reports success.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            if(MainWindow != null)
            {
                MainWindow.WindowState = WindowState.Normal;
                MainWindow.Activate();
            }

            return true;
        }

        public App()
        {
            // Logging comes first so that failures in the later steps can be logged.
            Logger.InitializeFromAppSettings("PelneTor Discover");
            DanteServiceHelper.EnsureDanteServiceRunning();
            Bindings.RegisterDependencies();
            Exit += (_, _) => Bindings.DisposeResources();
        }
    }
}
