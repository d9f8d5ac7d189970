/*
 * Sets up logging, then runs the updater service in one of two ways: directly inside this process
 * when a debugger is attached or "-console" is given, or under the Windows service control manager
 * otherwise.
 */
using Evvofen.ObvoRa.Logging;
using System;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace ObvoRaUpdater
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Logger.InitializeFromAppSettings("ObvoRa Updater", null, null);

            // Debug 또는 -console 실행 지원
            if (System.Diagnostics.Debugger.IsAttached || args.Contains("-console"))
            {
                var service = new ObvoRaUpdaterService();
                service.StartDebug();
                // This loop never exits, so console mode runs until the process is killed and
                // never reaches ServiceBase.Run.
                while (true)
                {
                    Thread.Sleep(10);
                }
            }

            ServiceBase[] ServicesToRun = { new ObvoRaUpdaterService() };
            // Blocks until the service stops.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
