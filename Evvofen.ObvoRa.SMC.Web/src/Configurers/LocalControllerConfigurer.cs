/*
 * Manages the local machine's Windows services, registry settings, system time and network address
 * for the controller, through ServiceController, the registry and spawned sc.exe, netsh and
 * certificate-tool processes. Time changes and reboots are passed to the injected
 * IServiceCommunicator as small XML commands rather than performed here. Most public methods catch
 * their own exceptions, log them and return a GenericResponse. Most also return success at once in
 * demo mode without touching the machine, though SetSystemTime, RestartService, RebootSystem and
 * the recovery and start-type helpers do not check it. Several operations finish on background
 * tasks, so a success response can come back before the service or network reaches its new state.
 */
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Properties;
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Xml.Linq;
using Evvofen.ObvoRa.Services.Helpers;
using Microsoft.Win32;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    public class LocalControllerConfigurer : IControllerConfigurer
    {
        /// <summary>
        /// Keeps the communicator used by SetSystemTime and RebootSystem, which hand their work to
        /// it as XML command strings.
        /// </summary>
        public LocalControllerConfigurer(IServiceCommunicator serviceCommunicator)
        {
            ServiceCommunicator = serviceCommunicator;
        }

        private IServiceCommunicator ServiceCommunicator { get; }

        /// <summary>
        /// The fixed set of services that StopAllServices stops in parallel and StartAllServices
        /// starts one after another.
        /// </summary>
        static readonly string[] ServicesToStopAndStart = { "EVVOFEN vACS", "EVVOFEN Device Config Service", "svcvACSDiscovery", "1200LirService" };
        
        private static readonly TimeSpan DefaultServiceWaitTime = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan VacsServiceWaitTime = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Only the first service name in ServicesToStopAndStart gets the two-minute wait, matched
        /// case-insensitively; every other name gets 30 seconds. For example, "evvofen vacs" maps
        /// to 2 minutes, while "svcvACSDiscovery" maps to 30 seconds.
        /// </summary>
        private static TimeSpan GetServiceWaitTime(string serviceName) =>
            string.Equals(serviceName, "EVVOFEN vACS", StringComparison.OrdinalIgnoreCase)
                ? VacsServiceWaitTime
                : DefaultServiceWaitTime;

        /// <summary>
        /// Removes double quotes and backslashes before the name is placed inside quotes on an
        /// sc.exe command line. A null name stays null.
        /// </summary>
        private static string SanitizeServiceName(string serviceName) =>
            serviceName?.Replace("\"", string.Empty).Replace("\\", string.Empty);

        /// <summary>
        /// Accepts any string that IPAddress.TryParse accepts, so both IPv4 and IPv6 forms pass.
        /// </summary>
        private static bool IsValidAddress(string value) =>
            System.Net.IPAddress.TryParse(value, out _);


        /// <summary>
        /// Starts services one at a time, in the order given. It skips empty names and any service
        /// whose start type is Disabled. A failure to start or to reach Running within the wait
        /// time is dropped silently, while errors opening the service are logged. Every return
        /// reports success.
        /// </summary>
        public GenericResponse StartServices(string[] servicesToStart)
        {
            if (Settings.Default.DemoMode)
                return new GenericResponse {Success = true};

            // Only exactly empty names are skipped here. Whitespace-only names still reach
            // ServiceController, and the outer catch logs any exception that raises.
            foreach (var svcName in servicesToStart.Where(svcName => svcName != string.Empty))
                try
                {
                    using (var svc = new ServiceController(svcName))
                    {
                        // Leaves disabled services alone, because calling Start on them would fail
                        // anyway.
                        if (svc.StartType == ServiceStartMode.Disabled) continue;
                        
                        try
                        {
                            if (svc.Status != ServiceControllerStatus.Running)
                                svc.Start();

                            // Blocks for up to the per-service wait time, so starting the full
                            // list can take several minutes in a row.
                            svc.WaitForStatus(ServiceControllerStatus.Running, GetServiceWaitTime(svcName));
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }

            return new GenericResponse {Success = true};
        }

        public GenericResponse StopAllServices()
        {
            return StopServices(ServicesToStopAndStart);
        }

        public GenericResponse StartAllServices()
        {
            return StartServices(ServicesToStopAndStart);
        }

        /// <summary>
        /// Sets sc recovery to restart on failure, sets the start type to automatic, then starts
        /// the service if it is not running. The results of the two sc helpers are ignored, so only
        /// an exception thrown here makes the response fail.
        /// </summary>
        public GenericResponse SetRecoveryAndStartTypeForRunningService(string serviceName)
        {
            try
            {
                using (var s = new ServiceController(serviceName))
                {
                    SetRecoveryOptions(serviceName);
                    SetAutomatic(serviceName);

                    // StartServices skips services that are still Disabled and swallows start
                    // failures, so this path reports success even if the service stays stopped.
                    if (s.Status != ServiceControllerStatus.Running) StartServices(new string[] {serviceName});

                    return new GenericResponse {Success = true};
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse {Success = false, Message = ex.Message};
            }
        }

        /// <summary>
        /// Parses the text with the invariant culture and re-emits it the same way inside a SetTime
        /// element. For example, "03/15/2024 14:30:00" becomes a value attribute of the same text.
        /// Unparseable input returns Fail with the parse message. The communicator's own response
        /// is discarded.
        /// </summary>
        public GenericResponse SetSystemTime(string invariantTime)
        {
            try
            {
                var time = DateTime.Parse(invariantTime, CultureInfo.InvariantCulture);
                var xml = new XElement("SetTime");
                xml.Add(new XAttribute("value", time.ToString(CultureInfo.InvariantCulture)));
                ServiceCommunicator.RunSpecialCommand(xml.ToString(), true);

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Stops every non-blank service on its own thread-pool task and waits for all of them. The
        /// total time is therefore about the longest single wait, not the sum. Disabled services
        /// are skipped. Per-service errors are logged and do not change the success result.
        /// </summary>
        public GenericResponse StopServices(IEnumerable<string> services)
        {
            try
            {
                if (Settings.Default.DemoMode)
                    return new GenericResponse { Success = true };

                var tasks = services
                    .Where(svcName => !string.IsNullOrWhiteSpace(svcName))
                    .Select(svcName => Task.Run(() =>
                    {
                        try
                        {
                            using (var svc = new ServiceController(svcName))
                            {
                                if (svc.StartType == ServiceStartMode.Disabled) return;
                                if (svc.Status != ServiceControllerStatus.Stopped)
                                {
                                    svc.Stop();
                                    svc.WaitForStatus(ServiceControllerStatus.Stopped, GetServiceWaitTime(svcName));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Exception(ex);
                        }
                    }))
                    .ToArray();

                // Task.WaitAll is called only when at least one task was created, so an all-blank
                // list returns straight away.
                if (tasks.Length > 0)
                    Task.WaitAll(tasks);

                return new GenericResponse { Success = true };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Maps the five "sm"-prefixed UI names to their short registry forms, for example
        /// "smLancom" to "LANCom". Any other value, including one already in short form, is written
        /// unchanged as the systemType string under HKLM.
        /// </summary>
        public GenericResponse SetSystemType(string systemType)
        {
            if (Settings.Default.DemoMode) return GenericResponse.Succeed();
            try
            {
                switch (systemType)
                {
                    case "smVACS":
                        systemType = "vACS";
                        break;
                    case "smTransit":
                        systemType = "Transit";
                        break;
                    case "smLancom":
                        systemType = "LANCom";
                        break;
                    case "smCNB":
                        systemType = "CNB";
                        break;
                    case "smMSG":
                        systemType = "MSG";
                        break;
                }

                var key = Registry.LocalMachine;
                // CreateSubKey opens the key if it exists or creates it, and needs write access to
                // HKLM, so the process must be elevated or this throws into the catch.
                key = key.CreateSubKey(@"Software\EVVOFEN\vACS",
                    RegistryKeyPermissionCheck.ReadWriteSubTree);
                key?.SetValue("systemType", systemType, RegistryValueKind.String);
                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Runs sc failure so the service control manager restarts the service 5000 ms after a
        /// failure, resetting the failure count after 86400 seconds, which is one day. sc's exit
        /// code is not checked, so success means only that the process ran to completion.
        /// </summary>
        public GenericResponse SetRecoveryOptions(string serviceName)
        {
            try
            {
                using (var p = new Process())
                {
                    var ps = p.StartInfo;
                    ps.FileName = "sc";
                    ps.WindowStyle = ProcessWindowStyle.Hidden;
                    // sc needs the space after "actions=" and "reset=" as written, or it rejects
                    // the arguments.
                    ps.Arguments = $"failure \"{SanitizeServiceName(serviceName)}\" reset=86400 actions= restart/5000";
                    p.Start();
                    p.WaitForExit();
                }

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Runs sc config with start= auto and waits for it to exit. As with SetRecoveryOptions,
        /// sc's own exit code does not affect the result.
        /// </summary>
        public GenericResponse SetAutomatic(string serviceName)
        {
            try
            {
                using (var p = new Process())
                {
                    var ps = p.StartInfo;
                    ps.FileName = "sc";
                    ps.WindowStyle = ProcessWindowStyle.Hidden;
                    ps.Arguments = $"config \"{SanitizeServiceName(serviceName)}\" start= auto";
                    p.Start();
                    p.WaitForExit();
                }

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Deletes XML files in the MonTest, EQ and Ambient folders under PATH_VACSROOT whose
        /// leading device id is not in the matching list. A file whose name does not parse to an
        /// int, or that cannot be deleted, is skipped silently. A missing folder throws from
        /// Directory.GetFiles and aborts the rest with Fail.
        /// </summary>
        public GenericResponse ClearOrphanedSecondaryXml(List<int> monTestDevices, List<int> eqDevices,
            List<int> ambientDevices)
        {
            try
            {
                string path;
                string fileName;
                int deviceId;

                path = Path.Combine(Settings.Default.PATH_VACSROOT, "MonTest");
                foreach (var file in Directory.GetFiles(path))
                    try
                    {
                        var fi = new FileInfo(file);
                        // MonTest names must be just the id, for example "42.xml" gives 42. A name
                        // like "42_a.xml" fails int.Parse and is kept.
                        deviceId = int.Parse(fi.Name.ToLower().Replace(".xml", string.Empty));
                        if (!monTestDevices.Contains(deviceId))
                            File.Delete(file);
                    }
                    catch
                    {
                    }

                path = Path.Combine(Settings.Default.PATH_VACSROOT, "EQ");
                foreach (var file in Directory.GetFiles(path))
                    try
                    {
                        var fi = new FileInfo(file);
                        // The lower-cased name loses ".xml" and "soundmask", then the text before
                        // the first underscore is the id. For example, "12SoundMask_3.xml" becomes
                        // "12soundmask_3", then "12_3", and the id is 12.
                        deviceId = int.Parse(fi.Name.ToLower().Replace(".xml", string.Empty).Replace("soundmask", string.Empty).Split('_')[0]);
                        if (!eqDevices.Contains(deviceId))
                            File.Delete(file);
                    }
                    catch
                    {
                    }


                path = Path.Combine(Settings.Default.PATH_VACSROOT, "Ambient");
                foreach (var file in Directory.GetFiles(path))
                    try
                    {
                        var fi = new FileInfo(file);
                        // The id is the part before the first underscore, so "7_2.xml" and "7.xml"
                        // both map to device 7.
                        deviceId = int.Parse(fi.Name.ToLower().Replace(".xml", string.Empty).Split('_')[0]);
                        if (!ambientDevices.Contains(deviceId))
                            File.Delete(file);
                    }
                    catch
                    {
                    }

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Stops a running service and waits for Stopped, then always calls Start without waiting
        /// for Running. If the service is in a pending or paused state rather than Running, it is
        /// not stopped first, and Start may throw into the catch, returning Fail.
        /// </summary>
        public GenericResponse RestartService(string serviceName)
        {
            try
            {
                using (var svc = new ServiceController(serviceName))
                {
                    if (svc.Status == ServiceControllerStatus.Running)
                    {
                        svc.Stop();
                        svc.WaitForStatus(ServiceControllerStatus.Stopped, GetServiceWaitTime(serviceName));
                    }

                    svc.Start();
                }

                return new GenericResponse {Success = true};
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse {Success = false, Message = ex.Message};
            }
        }

        /// <summary>
        /// Starts or stops a service by launching sc.exe and also calling ServiceController
        /// directly. It returns success before the state change completes. A background task then
        /// waits for the target state and only logs a warning if the state is not reached. Nothing
        /// is done when the service is already in the requested state.
        /// </summary>
        public GenericResponse ControlService(string serviceName, bool enabled)
        {
            if (Settings.Default.DemoMode) return new GenericResponse {Success = true};

            try
            {
                var p = new Process
                {
                    StartInfo =
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        FileName = "sc.exe"
                    }
                };

                using (var svc = new ServiceController { ServiceName = serviceName })
                {
                    if (enabled) //Turning on
                    {
                        if (svc.Status != ServiceControllerStatus.Running)
                        {
                            p.StartInfo.Arguments = $"start \"{SanitizeServiceName(serviceName)}\"";

                            bool serviceStarted = false;
                            // Process.Start is tried up to three times until it reports that a
                            // process started. The flag records whether sc.exe launched at all,
                            // not whether the service changed state.
                            for (int i = 0; i < 3; i++)
                            {
                                if (!p.Start())
                                {
                                    continue;
                                }
                                serviceStarted = true;
                                break;
                            }

                            try
                            {
                                // A second request through ServiceController; its exception, such
                                // as one raised when sc.exe has already started the service, is
                                // ignored.
                                svc.Start();
                            }
                            catch
                            {
                            }

                            var svcName = svc.ServiceName;
                            // Runs without being awaited, so the caller never sees a timeout. A
                            // fresh ServiceController is used because the outer one is disposed
                            // when the method returns.
                            Task.Run(() =>
                            {
                                using (var svcWatcher = new ServiceController { ServiceName = serviceName })
                                {
                                    if (serviceStarted)
                                    {
                                        try
                                        {
                                            // The status wait happens only if sc.exe launched.
                                            // Either way, the status is read again afterwards.
                                            svcWatcher.WaitForStatus(ServiceControllerStatus.Running, GetServiceWaitTime(svcName));
                                        }
                                        catch
                                        {
                                            Logger.Warning("sc.exe failed to stop service: {ServiceName}", Logger.LogParams(svcName));
                                        }
                                    }

                                    if (svcWatcher.Status != ServiceControllerStatus.Running)
                                        Logger.Warning("sc.exe failed to stop service: {ServiceName}", Logger.LogParams(svcName));
                                }
                            });
                        }
                    }
                    else //Turing off
                    {
                        // The stop branch mirrors the start branch: sc.exe stop, a direct Stop
                        // whose errors are ignored, then an unawaited watcher that logs if the
                        // service has not reached Stopped.
                        if (svc.Status != ServiceControllerStatus.Stopped)
                        {
                            p.StartInfo.Arguments = $"stop \"{SanitizeServiceName(serviceName)}\"";
                            
                            bool serviceStarted = false;
                            for (int i = 0; i < 3; i++)
                            {
                                if (!p.Start())
                                {
                                    continue;
                                }
                                serviceStarted = true;
                                break;
                            }

                            try
                            {
                                svc.Stop();
                            }
                            catch
                            {
                            }

                            var svcName = svc.ServiceName;
                            Task.Run(() =>
                            {
                                using (var svcWatcher = new ServiceController { ServiceName = svcName })
                                {
                                    if (serviceStarted)
                                    {
                                        try
                                        {
                                            svcWatcher.WaitForStatus(ServiceControllerStatus.Stopped, GetServiceWaitTime(svcName));
                                        }
                                        catch
                                        {
                                            Logger.Warning("sc.exe failed to stop service: {ServiceName}", Logger.LogParams(svcName));
                                        }
                                    }

                                    if (svcWatcher.Status != ServiceControllerStatus.Stopped)
                                        Logger.Warning("sc.exe failed to stop service: {ServiceName}", Logger.LogParams(svcName));
                                }
                            });
                        }
                    }

                    return new GenericResponse { Success = true };
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Sets the fixed service's start type to delayed-auto when enabling, or disabled when
        /// disabling, then hands off to ControlService. The sc.exe config process is not waited on,
        /// so it may still be running when ControlService acts. The returned response is
        /// ControlService's.
        /// </summary>
        public GenericResponse EnableDante(bool enabled)
        {
            try
            {
                var p = new Process
                {
                    StartInfo =
                    {
                        CreateNoWindow = true,
                        UseShellExecute = false,
                        FileName = "sc.exe"
                    }
                };

                p.StartInfo.Arguments = $"config \"Dante Service\" start= {(enabled ? "delayed-auto" : "disabled")}";
                p.Start();

                return ControlService("Dante Service", enabled);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Stores the flag under the same HKLM key as its string form, "True" or "False".
        /// </summary>
        public GenericResponse Set1200(bool is1200)
        {
            if (Settings.Default.DemoMode) return new GenericResponse {Success = true};

            try
            {
                var key = Registry.LocalMachine;
                key = key.CreateSubKey(@"Software\EVVOFEN\vACS");
                key?.SetValue("is1200", is1200.ToString(), RegistryValueKind.String);

                return new GenericResponse {Success = true};
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Casts the int to SoundcardTypes and stores the member name. A number with no named
        /// member is stored as its digits, since enum ToString falls back to the numeric value.
        /// </summary>
        public GenericResponse SetSoundcardMode(int mode)
        {
            if (Settings.Default.DemoMode) return GenericResponse.Succeed();
            try
            {
                var key = Registry.LocalMachine;
                key = key.CreateSubKey(@"Software\EVVOFEN\vACS");
                key?.SetValue("SoundcardMode", ((Types.SoundcardTypes) mode).ToString(), RegistryValueKind.String);

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Changes the start type first, so that enabling a disabled service lets ControlService
        /// start it. ChangeStartType logs its own errors and ControlService's response is ignored,
        /// so this reports success unless an exception escapes.
        /// </summary>
        public GenericResponse SetServiceEnabled(string svcName, bool enabled)
        {
            if (Settings.Default.DemoMode) return GenericResponse.Succeed();
            try
            {
                ChangeStartType(svcName, enabled ? ServiceStartMode.Automatic : ServiceStartMode.Disabled);
                ControlService(svcName, enabled);

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Issues the custom control code both through sc control and through
        /// ServiceController.ExecuteCommand. The sc process is neither waited on nor checked.
        /// </summary>
        public GenericResponse SendServiceControlCode(string serviceName, int command)
        {
            if (Settings.Default.DemoMode) return GenericResponse.Succeed();

            try
            {
                var scProcess = new Process { StartInfo = { FileName = @"sc", Arguments = $"control \"{SanitizeServiceName(serviceName)}\" {command}" } };
                scProcess.Start();

                var svcController = new ServiceController(serviceName);
                svcController.ExecuteCommand(command);

                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// In demo mode this returns null rather than a response object. Otherwise it returns
        /// whatever the communicator gives back for the RebootSystem command, and that command is
        /// sent without the flag SetSystemTime sets.
        /// </summary>
        public GenericResponse RebootSystem()
        {
            try
            {

                if (Settings.Default.DemoMode) return null;
                return ServiceCommunicator.RunSpecialCommand("<RebootSystem />", false);
            }
            catch (Exception ex)
            {
                return new GenericResponse { Success = false, Message = ex.Message };
            }
        }

        /// <summary>
        /// Validates the addresses, returns success if any interface already has the target
        /// address, refuses an address that answers a ping, then picks the Ethernet adapter to
        /// change. The change runs on a background task: netsh sets the static address, a
        /// certificate is generated for the new address, and the system reboots. The response is
        /// returned before any of that begins.
        /// </summary>
        public GenericResponse SetNetworkProperties(string newIpAddress, string netMask, string gateway,
            string oldIpAddress)
        {
            try
            {
                if (Settings.Default.DemoMode)
                    return new GenericResponse {Success = true};

                Logger.Info("Set network to {IpAddress}, {NetMask}, {Gateway} from {OldIpAddress}",
                    Logger.LogParams(newIpAddress, netMask, gateway, oldIpAddress));

                // The address and mask must parse. The gateway may be blank, but if given it must
                // also parse.
                if (!IsValidAddress(newIpAddress) || !IsValidAddress(netMask) ||
                    (!string.IsNullOrWhiteSpace(gateway) && !IsValidAddress(gateway)))
                    return new GenericResponse {Success = false, Message = "Invalid network address"};

                Func<IPInterfaceProperties, bool> isTargetIpAddress = props => props.UnicastAddresses.Any(i =>
                    i.Address.ToString() == newIpAddress &&
                    i.IPv4Mask.ToString() == netMask && (
                        props.GatewayAddresses.Any(g => g.Address.ToString() == gateway) ||
                        (string.IsNullOrWhiteSpace(gateway) && !props.GatewayAddresses.Any()))
                );

                // https://stackoverflow.com/a/17679289
                if (NetworkInterface.GetAllNetworkInterfaces()
                    .Select(network => network.GetIPProperties())
                    .Any(isTargetIpAddress)) // check to see if address has already been set
                {
                    return new GenericResponse {Success = true};
                }

                if (newIpAddress != oldIpAddress)
                {
                    // A 500 ms ping is sent only when the address is changing. A ping exception
                    // yields null, which is treated the same as no reply, so setup continues.
                    var preCheck = Task.Run(() =>
                    {
                        try
                        {
                            Ping pingSender = new Ping();
                            return pingSender.Send(System.Net.IPAddress.Parse(newIpAddress), 500);
                        }
                        catch
                        {
                            return null;
                        }
                    });

                    preCheck.Wait();

                    if (preCheck.Result?.Status == IPStatus.Success)
                    {
                        return new GenericResponse {Success = false, Message = "There was already a device at the new IP address"};
                    }
                }

                var nics = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(i => i.NetworkInterfaceType == NetworkInterfaceType.Ethernet && i.OperationalStatus == OperationalStatus.Up)
                    .ToList();

                // Picks each Up Ethernet adapter that holds the old address, or all of them when
                // there is only one. The return inside the loop means only the first match is
                // reconfigured. If nothing matches, the method falls through to "Unknown error".
                foreach (var network1 in nics
                    .Select(network => new { network, props = network.GetIPProperties() })
                    .Where(a => a.props.UnicastAddresses.Any(i => i.Address.ToString() == oldIpAddress) || nics.Count == 1)
                    .Select(x => x.network))
                {
                    Logger.Info("Found network: {NetworkName}", Logger.LogParams(network1.Name));

                    Task.Run(async () =>
                    {
                        // The 10-second delay leaves time for this response to reach the caller
                        // before the adapter's address changes.
                        await Task.Delay(TimeSpan.FromSeconds(10));
                        try
                        {
                            var netsh = new Process();
                            netsh.StartInfo.FileName = "netsh";
                            netsh.StartInfo.Arguments = string.IsNullOrWhiteSpace(gateway)
                                ? $"interface ip set address \"{network1.Name}\" static {newIpAddress} {netMask}"
                                : $"interface ip set address \"{network1.Name}\" static {newIpAddress} {netMask} {gateway}";
                            netsh.Start();
                            netsh.WaitForExit();

                            await Task.Delay(TimeSpan.FromSeconds(2));

                            // After the address is set, the certificate tool is run with the new
                            // address as hostname and waited on before the reboot is requested.
                            var cmdPath = Path.Combine(Settings.Default.PATH_WEBROOT, "CertificateMaker", "CertificateMaker.exe");
                            var cmdArgs = $"-password CERTIFICATE_PASSWORD -generate -hostname {newIpAddress}";
                            var cmdProcess = new Process { StartInfo = { FileName = cmdPath, Arguments = cmdArgs } };
                            cmdProcess.Start();
                            cmdProcess.WaitForExit();

                            RebootSystem();
                        }
                        catch (Exception ex)
                        {
                            Logger.Exception(ex);
                        }
                    });

                    return new GenericResponse {Success = true};
                }

                return new GenericResponse { Success = false, Message = "Unknown error" };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return new GenericResponse {Success = false, Message = ex.Message};
            }
        }

        /// <summary>
        /// Sets the start type through sc.exe. The two named services get delayed-auto when
        /// Automatic is requested; any mode other than Automatic, including Manual, becomes
        /// disabled. Failures are logged rather than thrown, so callers carry on regardless.
        /// </summary>
        private static void ChangeStartType(string svcName, ServiceStartMode mode)
        {
            var sc = new Process
            {
                StartInfo =
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    FileName = "sc.exe"
                }
            };

            var safeName = SanitizeServiceName(svcName);
            if (mode == ServiceStartMode.Automatic)
                if (svcName == "svcvACSDiscovery" || svcName == "SystemSupervisionService")
                    sc.StartInfo.Arguments = $"config \"{safeName}\" start= delayed-auto";
                else
                    sc.StartInfo.Arguments = $"config \"{safeName}\" start= auto";
            else
                sc.StartInfo.Arguments = $"config \"{safeName}\" start= disabled";

            try
            {
                bool serviceStarted = false;
                // Launching sc.exe is tried up to three times. After a successful launch it waits
                // at most 5000 ms for the exit and continues whether or not sc.exe has finished.
                for (int i = 0; i < 3; i++)
                {
                    if (!sc.Start())
                    {
                        continue;
                    }
                    serviceStarted = true;
                    break;
                }

                if (serviceStarted)
                {
                    sc.WaitForExit(5000);    
                }
                else
                {
                    Logger.Error("sc.exe failed to start {ServiceName}", Logger.LogParams(svcName));
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
    }
}
