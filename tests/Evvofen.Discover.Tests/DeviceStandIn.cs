// Stand-in for a networked device: keeps what the program sets on it (the real devices talk to
// hardware).
using System;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Events;

namespace Evvofen.Discover.Tests
{
    public class DeviceStandIn : IFactoryResettable, ILocatable, IAuthorizable
    {
        public IPAddress IP { get; set; } = IPAddress.Loopback;
        public IPAddress SubnetMask { get; set; } = IPAddress.Parse("255.0.0.0");
        public IPAddress Gateway { get; set; }
        public string Name { get; set; } = "Stand-in";
        public string Description { get; set; }
        public string Location { get; set; }
        public string Mac { get; set; } = "00-11-22-33-44-55";
        public bool IsOnline { get; set; } = true;
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }
        public DeviceVersion Version { get; set; }


        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        public Task SetIPAsync(IPAddress ip) => SetIPAsync(ip, SubnetMask, Gateway);
        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) => SetIPAsync(ip, subnetMask, Gateway);

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            IP = ip;
            SubnetMask = subnetMask;
            Gateway = gateway;
            return Task.CompletedTask;
        }

        public Task SetSubnetMaskAsync(IPAddress subnetMask) { SubnetMask = subnetMask; return Task.CompletedTask; }
        public Task SetGatewayAsync(IPAddress gateway) { Gateway = gateway; return Task.CompletedTask; }
        public Task<string> GetMacAsync() => Task.FromResult(Mac);
        public Task<string> GetLocationAsync() => Task.FromResult(Location);
        public Task<string> GetNameAsync() => Task.FromResult(Name);
        public Task<IPAddress> GetSubnetMaskAsync() => Task.FromResult(SubnetMask);
        public Task<IPAddress> GetGatewayAsync() => Task.FromResult(Gateway);
        public Task SetLocationAsync(string location) { Location = location; return Task.CompletedTask; }
        public Task SetNameAsync(string name) { Name = name; return Task.CompletedTask; }
        public Task<bool> VerifyDeviceTypeAsync() => Task.FromResult(true);
        public Task ResetAsync() => Task.CompletedTask;
        public Task<DeviceVersion> GetVersionAsync() => Task.FromResult(Version);

        public Task ResetToFactoryDefaultsAsync() => Task.CompletedTask;

        public bool LocateEnabled { get; private set; }
        public Task<bool> GetLocateEnabledAsync() => Task.FromResult(LocateEnabled);
        public Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null) { LocateEnabled = enabled; return Task.CompletedTask; }

        public string Username { get; set; } = "admin";
        public string Password { get; set; } = "old";
        public bool IsAuthorized { get; private set; }
        public string SessionPassword { get; private set; }
        public Task<bool> LogInAsync() { IsAuthorized = true; SessionPassword = Password; return Task.FromResult(true); }
        public Task LogOutAsync() { IsAuthorized = false; return Task.CompletedTask; }
    }
}
