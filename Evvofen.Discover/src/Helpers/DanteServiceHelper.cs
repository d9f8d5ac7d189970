/*
 * Makes sure two Windows services are running, first the one named conmon and then the one named
 * "Dante Service". Each service missing from the machine is installed from embedded resources. For
 * each service, a ServiceController reads the status, and a stopped service is started and given
 * ten seconds to reach Running. Reading the status of a service that does not exist throws
 * InvalidOperationException, and that catch block does the install. Exceptions thrown inside the
 * install blocks are not caught here and reach the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Ionic.Zip;

namespace Evvofen.Discover.Helpers
{
    public static class DanteServiceHelper
    {
        public static void EnsureDanteServiceRunning()
        {
            #region Open Channel CM

            try
            {
                using (var sc = new ServiceController("conmon"))
                {
                    ObvoRa.Logging.Logger.Verbose("Dante Control and Monitoring service status: {Status}", new object[] { sc.Status });
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        try
                        {
                            // Start or the wait may throw, for example on a ten-second timeout;
                            // this inner catch only logs it, so it is never treated as a missing
                            // service.
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                        }
                        catch (Exception ex)
                        {
                            ObvoRa.Logging.Logger.Warning("Dante Control and Monitoring service exception: {exception}", new object[] { ex.Message });
                        }
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                ObvoRa.Logging.Logger.Warning("Dante Control and Monitoring service exception: {exception}", new object[] { ex.Message });
                ObvoRa.Logging.Logger.Info("Installing Dante Control and Monitoring service");

                // GetRandomFileName returns a bare name, so the bundle is written into the current
                // working directory.
                var tmpFile = Path.GetRandomFileName();
                File.WriteAllBytes(tmpFile, Resources.RequiredSoftware.PelneTorConmonBundle);

                var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = tmpFile, Arguments = "/install /quiet", CreateNoWindow = true, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
                // Waits with no time limit for the installer to finish before the second service
                // is handled.
                process?.WaitForExit();
            }   

            #endregion

            #region Open Channel Dante Bridge

            try
            {
                // Constructing the controller does not check the name; the lookup happens when
                // Status is first read.
                using (var sc = new ServiceController("Dante Service"))
                {
                    ObvoRa.Logging.Logger.Verbose("EVVOFEN Dante Service service status: {Status}", new object[] { sc.Status });
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        try
                        {
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                        }
                        catch (Exception ex)
                        {
                            ObvoRa.Logging.Logger.Warning("EVVOFEN Dante Service service exception: {exception}", new object[] { ex.Message });
                        }
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                ObvoRa.Logging.Logger.Warning("EVVOFEN Dante Service service exception: {exception}", new object[] { ex.Message });
                ObvoRa.Logging.Logger.Info("Installing EVVOFEN Dante Service service");

                // If a process with this name is already running, the method returns and nothing
                // is extracted or installed.
                var serviceProcess = System.Diagnostics.Process.GetProcessesByName("Dante Service").FirstOrDefault();
                if(serviceProcess != null) return;

                if(!Directory.Exists("c:/evvofen/services/dante")) Directory.CreateDirectory("c:/evvofen/services/dante");

                var tmpFile = Path.GetRandomFileName();
                File.WriteAllBytes(tmpFile, Resources.RequiredSoftware.DanteService);

                var zip = new ZipFile(tmpFile);
                // The archive is expected to contain a dante folder, because the installer is
                // launched from c:/evvofen/services/dante below.
                zip.ExtractAll("c:/evvofen/services", ExtractExistingFileAction.OverwriteSilently);

                var process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("c:/evvofen/services/dante/dante service.exe", "install") { CreateNoWindow = true, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
                // The service is started only if the installer exits within 30 seconds; otherwise
                // the method ends without starting it.
                if (process != null && process.WaitForExit(30 * 1000))
                {
                    using (var sc = new ServiceController("Dante Service"))
                    {
                        // Unlike the earlier start, a failure or ten-second timeout here is not
                        // caught and propagates to the caller.
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                    }
                }
            }

            #endregion
        }
    }
}
