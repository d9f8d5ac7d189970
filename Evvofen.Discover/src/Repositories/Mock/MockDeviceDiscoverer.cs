using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Dante.Broadspan;
using Evvofen.ObvoRa.Devices.Dante.Obsania;
using Evvofen.ObvoRa.Devices.Discovery;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Devices.TitanFrame;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Reactive.Concurrency;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.Discover.Repositories.Mock
{
    /// <summary>
    /// Mock replacement for our useful device discoverer so we can run.
    /// </summary>
    public class MockDeviceDiscoverer : IDeviceDiscoverer
    {
        /// <summary>
        /// Flag indicates polling thread end.
        /// </summary>
        private bool _polling;
        /// <summary>
        /// Generates random devices.
        /// </summary>
        Random R = new Random();

        /// <summary>
        /// Indicates whether or not Dante UDP discovery is enabled.
        /// </summary>
        public bool EnableDante { get; set; } = false;

        /// <summary>
        /// Indicates whether or not CobraNet is enabled.
        /// </summary>
        public bool EnableCobranet { get; set; } = false;

        /// <summary>
        /// Indicates whether or not to fully enable Iednet discovery.
        /// </summary>
        public bool EnableIednet { get; set; } = true;

        /// <summary>
        /// Indicates whether or not to look for devices via multicast.
        /// </summary>
        public bool EnableMulticast { get; set; } = true;

        /// <summary>
        /// DevicesChanged event.
        /// Originates from Iednet broadcasts.
        /// </summary>
        public event EventHandler<DeviceFoundEventArgs> DevicesChanged;

        /// <summary>
        /// Unreachable devices changed, either found on a new adapter but from an adapter we know
        /// or we ran out of pings on all our known adapters.
        /// </summary>
        public event EventHandler<UnreachableDeviceFoundEventArgs> UnreachableDevicesChanged;

        /// <summary>
        /// Collection of all discovered devices.
        /// </summary>
        public IList<IDevice> DiscoveredDevices { get; } = new List<IDevice>();

        /// <summary>
        /// Idednet devices that can't be determined to be reachable.
        /// Discovered via CISCO Discovery packet ARP.  
        /// Makes us look like a cisco phone.
        /// Still in beta.
        /// </summary>
        public IList<UnreachableDevice> UnreachableDevices { get; } = new List<UnreachableDevice>();

        /// <summary>
        /// Fake a randomish string.
        /// </summary>
        /// <returns></returns>
        private string RandomString()
        {
            // Eight characters with codes from 10 to 126. These include control characters such as
            // newline and carriage return, not only printable text.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 8; i++)
                sb.Append((char)R.Next(10, 127));
            return sb.ToString();
        }

        /// <summary>
        /// Starts polling for unreachable devices.
        /// </summary>
        /// <param name="adapter"></param>
        /// <param name="intervalMs"></param>
        /// <param name="doWcfPollRoutine"></param>
        public void StartPolling(Guid adapter, int intervalMs, bool doWcfPollRoutine = false)
        {

            // The polling loop runs on the task pool and is not awaited, so StartPolling returns
            // at once. The adapter, intervalMs and doWcfPollRoutine arguments are not used.
            RxApp.TaskpoolScheduler.ScheduleAsync(async (s, c) =>
            {
                _polling = true;

                // Each pass raises up to 2000 fake devices, then waits 30 seconds and sets
                // _polling to false. The loop therefore runs at most once per StartPolling call.
                while (_polling)
                {
                    for (int i = 0; i < 2000; i++)
                    {
                        // After StopPolling the loop still counts through to 2000 without raising
                        // anything. It then enters the 30-second delay.
                        if (!_polling)
                            continue;

                        byte[] bytes = BitConverter.GetBytes(i);
                        var ip = new IPAddress(bytes);
                        var mac = BitConverter.ToString(bytes);
                        var ipx = new IPX(ip, mac) { Description = RandomString(), Location = RandomString() };

                        // Task.Run raises the event without waiting, for every subscribed handler.
                        _ = Task.Run(() => DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Found, ipx)));
                        await Task.Delay(R.Next(1, 250), c).ConfigureAwait(false);
                    }

                    await Task.Delay(TimeSpan.FromSeconds(30), c);
                    _polling = false;
                }
            });


            // These fixed devices are raised synchronously on the caller's thread, before or
            // alongside the background loop. Handlers must be attached before StartPolling or they
            // miss them.
            DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Found, new AL003M("http://localhost:17436", "EVVOFEN-AABBCC", "Obsania")));
            DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Found, new TitanT9160() { IP = IPAddress.Parse("6.6.6.6") }));
            DevicesChanged?.Invoke(this, new DeviceFoundEventArgs(DiscoveryAction.Found, new TitanT9160() { IP = IPAddress.Parse("5.6.7.8") }));
            UnreachableDevicesChanged?.Invoke(this, new UnreachableDeviceFoundEventArgs(UnreachableDeviceAction.Found, new UnreachableDevice(new PhysicalAddress(new byte[6]), IPAddress.Parse("0.0.0.0"))));
        }

        /// <summary>
        /// Stops all polling.
        /// </summary>
        public void StopPolling()
        {
            _polling = false;
        }
    }
}
