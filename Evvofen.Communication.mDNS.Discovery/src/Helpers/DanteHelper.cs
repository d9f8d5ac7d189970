/*
 * Drives devices through two external executables kept next to the entry assembly, which are
 * written from byte data held in the program when absent. SetIP, SetIsDynamic, SetGpio and the
 * resets each start the controller executable with a quoted argument line, and most wait for it to
 * exit. GetNetworkSettings instead reads its results from the long-running listener executable.
 * The listener's standard output is shared as a stream of lines, which ListenerProcess starts
 * lazily and KillListener tears down. Callers use the single Instance, and parseLocker guards the
 * listener and its stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Communication.mDNS.Discovery.Helpers {
    public sealed class DanteHelper {
        private const string ControllerExe = "conmon_audinate_controller.exe";
        private const string ListenerExe = "conmon_audinate_listener.exe";
        /// <summary>
        /// Sent in place of a null netmask or gateway in SetIP.
        /// </summary>
        public const string EmptyIp = "0.0.0.0";
        private static DanteHelper _instance;
        /// <summary>
        /// Shared stream of listener output lines; null after KillListener until ListenerProcess
        /// starts a new listener.
        /// </summary>
        private IConnectableObservable<string> eventLines;
        /// <summary>
        /// Cancelling it disconnects the current line stream; it is replaced each time a new
        /// listener starts.
        /// </summary>
        private CancellationTokenSource cts;
        private Process listenerProcess;
        private readonly object parseLocker = new object();

        private DanteHelper() {} 

        /// <summary>
        /// Starts the listener on first use, or after it exited or was killed, and returns the
        /// current process.
        /// </summary>
        private Process ListenerProcess {
            get {
                Process tmpListener;
                lock (parseLocker)
                {
                    if (this.listenerProcess == null) {
                        this.cts?.Cancel();
                        this.cts = new CancellationTokenSource();
                        this.listenerProcess = new Process {
                            StartInfo = {
                                FileName = ListenerExeFullPath(),
                                CreateNoWindow = true,
                                UseShellExecute = false,
                                RedirectStandardOutput = true
                            }
                        };
                        this.listenerProcess.Start();
                        tmpListener = this.listenerProcess;
                        // Clears the field when this process exits, but only if it is still the
                        // current one, so a newer listener is kept.
                        Task.Factory.StartNew(() =>
                        {
                            tmpListener.WaitForExit();
                            lock (parseLocker) {
                                if (this.listenerProcess == tmpListener) {
                                    this.listenerProcess = null;
                                }
                            }
                        });
                        // Reads lines one after another until the read returns null at end of
                        // output. Publish with the immediate Connect starts reading now and shares
                        // one reader among all subscribers.
                        this.eventLines = Observable.Repeat(
                            Observable.FromAsync(ReadLineAsync)
                            ).TakeWhile(line => line != null).Publish();
                        var connection = this.eventLines.Connect();
                        this.cts.Token.Register(connection.Dispose);
                        this.eventLines.Subscribe(line => { });
                    }
                }
                return listenerProcess;
            }
        }

        /// <summary>
        /// Reads from whichever process the field holds at call time; the token is not used.
        /// </summary>
        private Task<string?> ReadLineAsync(CancellationToken arg) {
            return this.listenerProcess.StandardOutput.ReadLineAsync();
        }

        public static DanteHelper Instance {
            get {
                lock (typeof(DanteHelper))
                        return _instance ?? (_instance = new DanteHelper());
            }
        }

        /// <summary>
        /// The executable is written only when no file exists at the path, so an existing file is
        /// never replaced.
        /// </summary>
        private string ControllerExeFullPath() {
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), DanteHelper.ControllerExe);
            if (!File.Exists(path)) {
                File.WriteAllBytes(path, AudinateFiles.conmon_audinate_controller);
            }
            return path;
        }
        
        private string ListenerExeFullPath() {
            var path = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), DanteHelper.ListenerExe);
            if(!File.Exists(path)) {
                File.WriteAllBytes(path, AudinateFiles.conmon_audinate_listener);
            }
            return path;
        }

        /// <summary>
        /// Quotes only values that contain whitespace or a quote, using the usual Windows
        /// command-line rules. Backslashes before a quote become twice as many plus one, and
        /// trailing backslashes are doubled so they do not escape the closing quote: a\"b becomes
        /// "a\\\"b" and x y\ becomes "x y\\".
        /// </summary>
        private static string QuoteArgument(string value) {
            if (string.IsNullOrEmpty(value)) {
                // Empty or null gives an empty, unquoted string.
                return value ?? string.Empty;
            }
            if (value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0) {
                return value;
            }
            var sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value) {
                if (c == '\\') {
                    backslashes++;
                    continue;
                }
                if (c == '"') {
                    sb.Append('\\', backslashes * 2 + 1);
                } else {
                    sb.Append('\\', backslashes);
                }
                sb.Append(c);
                backslashes = 0;
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        
        /// <summary>
        /// Sets a static address on the given interface index; the field between netmask and
        /// gateway is always sent as 0.0.0.0.
        /// </summary>
        public void SetIP(string danteName, int index, string ip, string netmask, string gateway) {
            var df = new Process {
                StartInfo = {
                    FileName = this.ControllerExeFullPath(),
                    Arguments = $"{QuoteArgument(danteName)} interface {index} static {QuoteArgument(ip)} {QuoteArgument(netmask ?? EmptyIp)} 0.0.0.0 {QuoteArgument(gateway ?? EmptyIp)}",
                    CreateNoWindow = false,
                    UseShellExecute = false,
                    RedirectStandardOutput =true
                }
            };
            df.Start();
            df.WaitForExit();
            // Output is read after exit. If it contains the connection-reset marker, both services
            // are restarted before the reset.
            if (df.StandardOutput.ReadToEnd().Contains("0x0018=CONNRESET")) {
                BounceDanteServices();
            }
            // A soft reset always follows, half a second after the controller exits.
            Thread.Sleep(TimeSpan.FromSeconds(.5));
            SoftReset(danteName);
        }

        /// <summary>
        /// Stops the services in listed order and starts them in reverse order, waiting for each
        /// status; any failure is swallowed.
        /// </summary>
        private void BounceDanteServices() {
            try {
                string[] serviceNames = {
                    "conmon",
                    "DanteDiscovery",
                };
                foreach (var serviceName in serviceNames) {
                    using (var sc = new ServiceController(serviceName)) {
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped);
                    }
                }
                foreach (var serviceName in serviceNames.Reverse()) {
                    using (var sc = new ServiceController(serviceName)) {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running);
                    }
                }
            } catch { }
        }

        /// <summary>
        /// Switches the interface to dynamic addressing and waits for exit; unlike SetIP, no reset
        /// follows.
        /// </summary>
        public void SetIsDynamic(string danteName, int index) {
            var df = new Process {
                StartInfo = {
                    FileName = this.ControllerExeFullPath(),
                    Arguments = $"{QuoteArgument(danteName)} interface {index} dynamic",
                    CreateNoWindow = false,
                    UseShellExecute = false,
                }
            };
            df.Start();
            df.WaitForExit();
        }
        /// <summary>
        /// listenerProcess is nulled even if Kill throws, so the next ListenerProcess access starts
        /// a fresh listener and cancels the old stream.
        /// </summary>
        public void KillListener() {
            try {
                lock (this.parseLocker) {
                    this.eventLines = null;
                    this.listenerProcess?.Kill();
                }
            } catch {} finally { lock (this.parseLocker) { this.listenerProcess = null; } }
        }
        /// <summary>
        /// Returns true with the settings of the interface whose MAC matches, or false with nulls
        /// after 10 seconds. The controller runs through the shell with its output not captured, so
        /// the values come from the listener, which is why the subscription comes first.
        /// </summary>
        public bool GetNetworkSettings(string danteName, string mac, out string ip, out string subnet, out bool isDynamic) {
            if (this.ListenerProcess == null) {
                throw new InvalidOperationException("Listener Process not started");
            }
            IDisposable subscription = null;
            try {
                var pi = new ProcessStartInfo {
                    FileName = this.ControllerExeFullPath(),
                    CreateNoWindow = false,
                    UseShellExecute = true,
                    Arguments = QuoteArgument(danteName) + " interface"
                };
                bool startLooking = false;
                bool tmpIsDynamic = false;
                string tmpIP = null;
                string tmpNetmask = null;

                var ewh = new ManualResetEvent(false);
                subscription = this.eventLines.Subscribe(Observer.Create<string>(
                line => {
                    var pair = line.Split('=');
                    if (line.Contains("UP STATIC") && !startLooking) {
                        tmpIsDynamic = false;
                    } else if (line.Contains("UP") && !startLooking) {
                        tmpIsDynamic = true;
                    } else if (line.Contains("mac=")) {
                        startLooking = mac.ToUpper() == pair[1].ToUpper().Replace(":", string.Empty);
                    } else if (line.Contains("ip=") && tmpIP == null && startLooking) {
                        tmpIP = pair[1];
                    } else if (line.Contains("netmask=") && tmpNetmask == null && startLooking) {
                        tmpNetmask = pair[1];
                    } else if (line.Contains("reboot_config") && startLooking) {
                        startLooking = false;
                        ewh.Set();
                    }
                }));
                
                Process.Start(pi);
                // Only a reboot_config line seen after a match sets the event; otherwise this
                // times out.
                if (ewh.WaitOne(TimeSpan.FromSeconds(10))) {
                    isDynamic = tmpIsDynamic;
                    ip = tmpIP;
                    subnet = tmpNetmask;
                    subscription.Dispose();
                    return true;
                }
                ip = null;
                subnet = null;
                isDynamic = false;
                return false;
            } finally {
                subscription?.Dispose();
            }
        }
        /// <summary>
        /// Sends mask 0xFF and the value as at least two hex digits, so gpio 5 gives val=0x05; it
        /// does not wait for the controller.
        /// </summary>
        public void SetGpio(string danteName, ushort gpio) {
            var pi = new ProcessStartInfo {
                FileName = this.ControllerExeFullPath(),
                CreateNoWindow = false,
                UseShellExecute = false,
                Arguments = $"{QuoteArgument(danteName)} gpio output mask=0x{255:X2} val=0x{gpio:X2}"
            };
            Process.Start(pi);
        }
        /// <summary>
        /// The soft, hard and factory resets differ only in the mode argument, and each blocks
        /// until the controller exits.
        /// </summary>
        public void SoftReset(string danteName) {
            var df = new Process {
                StartInfo = {
                    FileName = ControllerExeFullPath(),
                    Arguments = $"{QuoteArgument(danteName)} sysreset mode=soft",
                    CreateNoWindow = false,
                    UseShellExecute = false
                }
            };
            df.Start();
            df.WaitForExit();
        }

        public void HardReset(string danteName) {
            var df = new Process {
                StartInfo = {
                    FileName = ControllerExeFullPath(),
                    Arguments = $"{QuoteArgument(danteName)} sysreset mode=hard",
                    CreateNoWindow = false,
                    UseShellExecute = false
                }
            };
            df.Start();
            df.WaitForExit();
        }

        public void FactoryReset(string danteName) {
            var df = new Process {
                StartInfo = {
                    FileName = this.ControllerExeFullPath(),
                    Arguments = $"{QuoteArgument(danteName)} sysreset mode=factory",
                    CreateNoWindow = false,
                    UseShellExecute = false,
                }
            };
            df.Start();
            df.WaitForExit();
        }
    }
}
