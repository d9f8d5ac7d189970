using Evvofen.ObvoRa.Types;
using ObvoraUpdateManager;
using System.ServiceProcess;

namespace ObvoRaUpdater
{
    /// <summary>
    /// The ObvoRa Updater Windows service: it runs the update manager, which watches the update
    /// folder and installs the packages dropped there.
    /// </summary>
    public class ObvoRaUpdaterService : ServiceBase
    {
        private ObvoraUpdater updater;

        public ObvoRaUpdaterService()
        {
            ServiceName = ServiceNames.Updater;
        }

        /// <summary>
        /// Starts the service in the foreground (-console or under a debugger).
        /// </summary>
        public void StartDebug()
        {
            OnStart(new string[0]);
        }

        protected override void OnStart(string[] args)
        {
            updater = new ObvoraUpdater();
            updater.Run();
        }

        protected override void OnStop()
        {
            updater?.Stop();
        }
    }
}
