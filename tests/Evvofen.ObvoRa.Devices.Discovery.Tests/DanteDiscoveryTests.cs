using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Tests;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.Tests;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Discovery.Tests
{
    public class DanteDiscoveryTests
    {
        private static DanteDevice Device(string name, string model, string ip, string mac)
        {
            var device = DanteServiceStandIn.Device(name, model, ip, mac);
            device.Manufacturer = new DanteDeviceManufacturer { Manufacturer = "Evvofen", ModelName = model, ModelVersion = "1.2.3" };
            device.TransmitChannels = new List<DanteTransmitChannel> { new DanteTransmitChannel { Name = "01" } };
            return device;
        }

        private static void WaitFor(Func<bool> condition)
        {
            var until = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < until)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        [Fact]
        public void PollingTheDanteServiceFindsDevicesAndReportsOneThatLeavesAsGone()
        {
            using (var service = new DanteServiceStandIn(17436))
            {
                service.Devices["EVVOFEN1542-0a0b0c"] = Device("EVVOFEN1542-0a0b0c", DanteDeviceFactory.ModelNameNA1542, "127.0.0.2", "00:1d:c1:0a:0b:0c");
                service.Devices["other-0d0e0f"] = Device("other-0d0e0f", "Some Other Model", "127.0.0.3", "00:1d:c1:0d:0e:0f");
                // A device without channels is not a Dante device that discovery passes on.
                var silent = Device("silent-010203", "Some Other Model", "127.0.0.4", "00:1d:c1:01:02:03");
                silent.TransmitChannels = null;
                service.Devices[silent.Name] = silent;

                // As Discover's bindings make it; only the Dante path runs, the others would send on real interfaces.
                var discoverer = new DeviceDiscoverer("http://127.0.0.1:17436/dante")
                {
                    EnableCobranet = false, EnableIednet = false, EnableMulticast = false, EnableMdns = false, MissedPollCycles = 2
                };
                var events = new ConcurrentQueue<DeviceFoundEventArgs>();
                discoverer.DevicesChanged += (s, e) => events.Enqueue(e);
                discoverer.StartPolling(Guid.Empty, 300);
                try
                {
                    WaitFor(() => discoverer.DiscoveredDevices.ToList().Count == 2);
                    var na = Assert.IsType<NA1542D>(discoverer.DiscoveredDevices.Single(d => d.Name == "EVVOFEN1542-0a0b0c"));
                    Assert.Equal("127.0.0.2", na.IP.ToString());
                    Assert.Equal("00:1d:c1:0a:0b:0c", na.Mac);
                    Assert.Equal("255.0.0.0", ((GenericDanteDevice)na).SubnetMask.ToString());
                    var other = Assert.IsType<GenericDanteDevice>(discoverer.DiscoveredDevices.Single(d => d.Name == "other-0d0e0f"));
                    Assert.Equal("127.0.0.3", other.IP.ToString());

                    service.Devices.TryRemove("other-0d0e0f", out _);
                    WaitFor(() => events.Any(e => e.Action == DiscoveryAction.Remove));
                    Assert.Same(other, events.Single(e => e.Action == DiscoveryAction.Remove).Device);
                    Assert.Same(na, discoverer.DiscoveredDevices.Single());
                }
                finally
                {
                    discoverer.StopPolling();
                }
            }
        }

        [Fact]
        public void PollingAgesNoDeviceWhileADiscoveryTaskIsAddingOne()
        {
            using (var service = new DanteServiceStandIn(17436))
            {
                service.Devices["other-0d0e0f"] = Device("other-0d0e0f", "Some Other Model", "127.0.0.3", "00:1d:c1:0d:0e:0f");
                var discoverer = new DeviceDiscoverer("http://127.0.0.1:17436/dante")
                {
                    EnableCobranet = false, EnableIednet = false, EnableMulticast = false, EnableMdns = false, MissedPollCycles = 2
                };
                var events = new ConcurrentQueue<DeviceFoundEventArgs>();
                discoverer.DevicesChanged += (s, e) => events.Enqueue(e);
                discoverer.StartPolling(Guid.Empty, 300);
                try
                {
                    WaitFor(() => discoverer.DiscoveredDevices.ToList().Count == 1);
                    // A discovery task holds this semaphore while it looks up and adds a device.
                    var adding = (SemaphoreSlim)typeof(DeviceDiscoverer).GetField("_syncObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(discoverer);
                    adding.Wait();
                    service.Devices.Clear();
                    Thread.Sleep(2000);
                    Assert.Single(discoverer.DiscoveredDevices);
                    adding.Release();
                    WaitFor(() => events.Any(e => e.Action == DiscoveryAction.Remove));
                    Assert.Empty(discoverer.DiscoveredDevices);
                }
                finally
                {
                    discoverer.StopPolling();
                }
            }
        }

        [Fact]
        public void EachSubscriberHearsOfAFoundDevice()
        {
            using (var service = new DanteServiceStandIn(17436))
            {
                service.Devices["other-0d0e0f"] = Device("other-0d0e0f", "Some Other Model", "127.0.0.3", "00:1d:c1:0d:0e:0f");
                var discoverer = new DeviceDiscoverer("http://127.0.0.1:17436/dante")
                {
                    EnableCobranet = false, EnableIednet = false, EnableMulticast = false, EnableMdns = false
                };
                var first = new ConcurrentQueue<DeviceFoundEventArgs>();
                var second = new ConcurrentQueue<DeviceFoundEventArgs>();
                discoverer.DevicesChanged += (s, e) => first.Enqueue(e);
                discoverer.DevicesChanged += (s, e) => second.Enqueue(e);
                discoverer.StartPolling(Guid.Empty, 300);
                try
                {
                    WaitFor(() => first.Any(e => e.Action == DiscoveryAction.Add) && second.Any(e => e.Action == DiscoveryAction.Add));
                    Assert.Equal("other-0d0e0f", discoverer.DiscoveredDevices.Single().Name);
                }
                finally
                {
                    discoverer.StopPolling();
                }
            }
        }

        [Fact]
        public void PollingStoppedAndStartedAgainListensToGarriNorOnce()
        {
            using (new GarriNorServiceStandIn())
            {
                GarriNorServiceTalker.HealthCheckInterval = TimeSpan.FromMilliseconds(100);
                var talker = GarriNorServiceTalker.Instance;
                try
                {
                    int Listeners() => talker.MessageReceived?.GetInvocationList().Length ?? 0;
                    var before = Listeners();
                    var discoverer = new DeviceDiscoverer(null)
                    {
                        EnableCobranet = false, EnableDante = false, EnableMulticast = false, EnableMdns = false
                    };
                    discoverer.StartPolling(Guid.Empty, 300);
                    discoverer.StopPolling();
                    discoverer.StartPolling(Guid.Empty, 300);
                    Assert.Equal(before + 1, Listeners());
                    discoverer.StopPolling();
                    Assert.Equal(before, Listeners());
                }
                finally
                {
                    talker.Close();
                }
            }
        }
    }
}
