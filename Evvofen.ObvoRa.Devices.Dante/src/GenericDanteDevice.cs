/*
 * Controls one Dante device through a Dante REST service, building each request as
 * {DanteServicePath}/devices/{DanteName}/... and sending it with Flurl. Network reads copy the
 * lowest-index interface's address and mask into IP, SubnetMask and IsDynamicIP. Network writes
 * PUT a static setting, then update those properties and raise IPAddressChanged and
 * RebootRequired. Identify writes LED and beeper GPIO bits, and reset PUTs to the reset endpoint.
 * Location, gateway and version come from local values or fixed results, not from the service.
 */
using Flurl;
using Flurl.Http;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante
{
    public class GenericDanteDevice : IDanteModule, ISubunit, IDevice
    {
        /// <summary>
        /// Null, empty or whitespace paths throw, so every request has a base path.
        /// </summary>
        public GenericDanteDevice(string danteServicePath)
        {
            if (string.IsNullOrWhiteSpace(danteServicePath)) throw new ArgumentNullException(nameof(danteServicePath));
            DanteServicePath = danteServicePath;
        }

        private string DanteServicePath { get; }

        public GenericDanteDevice(string danteServicePath, string danteName) :this(danteServicePath) 
        {
            DanteName = danteName;
        }

        public string DanteName { get; set; }

        public Task SoftResetAsync()
        {
            var deviceUrl = Url.Combine(DanteServicePath, "devices", DanteName,"reset");
            return deviceUrl.PutJsonAsync(null);

        }






        #region IPAddress


        public IPAddress SubnetMask { get; set; }


        /// <summary>
        /// The getter always returns null and the setter discards the value, so the shorter
        /// SetIPAsync overloads and SetSubnetMaskAsync pass a null gateway.
        /// </summary>
        public IPAddress Gateway { get => null; set => _ = value; }



        #endregion





        #region Info

        [ReadOnly(true)]
        public string Name { get => DanteName; set => _ = value; }
        [ReadOnly(true)]
        public string Description { get; set; }
        [ReadOnly(true)]
        public string Location { get; set; }
        public string Mac { get; set; }
        public bool? IsDynamicIP { get; set; }
        public bool IsOnline { get; set; } 
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }

        public Task SetIPAsync(IPAddress ip) => SetIPAsync(ip, SubnetMask);

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) =>
            SetIPAsync(ip, subnetMask, Gateway);

        public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {

            // With no mask given, the current mask is fetched; that call also overwrites IP with
            // the device's address and throws InvalidOperationException when no interface is
            // reported.
            if (subnetMask == null)
                subnetMask = await GetSubnetMaskAsync();

            // A single static setting for interface index 0 is sent as a one-element array; a null
            // ip, mask or gateway becomes a null field.
            var networkSettings = new DanteNetworkSettings()
            {
                IsStatic = true,
                Index = 0,
                IpAddress = ip?.ToString(),
                Netmask = subnetMask?.ToString(),
                Gateway = gateway?.ToString()
            };

            _ = await Url.Combine(DanteServicePath, "devices", DanteName, "network")
                .PutJsonAsync(new[] { networkSettings })
                .ConfigureAwait(false);


            // Properties change and events fire only after the PUT completes; oldIP is the address
            // held just before, which is the device's reported one if the mask was fetched above.
            var oldIP = IP;
            IP = ip;
            Gateway = gateway;
            SubnetMask = subnetMask;
            IP = ip;
            IPAddressChanged?.Invoke(this, new Events.IPChangedEventArgs(this, oldIP));
            RebootRequired?.Invoke(this, new RebootRequiredEventArgs(this, "Network changed"));
        }

        public Task SetSubnetMaskAsync(IPAddress subnetMask) =>
            SetIPAsync(IP, subnetMask, Gateway);

        public Task SetGatewayAsync(IPAddress gateway) =>
            SetIPAsync(IP, SubnetMask, gateway);

        /// <summary>
        /// Resolves the MAC from whatever IP currently holds and caches it in Mac, which is also
        /// the ISubunit UniqueIdentifier.
        /// </summary>
        public async Task<string> GetMacAsync()
        {
            Mac = await ArpHelper.GetMacAddressAsync(IP)
                .ConfigureAwait(false);
            return Mac;
        }

        public Task<string> GetLocationAsync()
        {
            return Task.FromResult(string.Empty);

        }

        public Task<string> GetNameAsync()
        {
            return Task.FromResult(Name);
        }

        /// <summary>
        /// Refreshes IP, SubnetMask and IsDynamicIP, then returns the refreshed mask; failures
        /// propagate.
        /// </summary>
        public async Task<IPAddress> GetSubnetMaskAsync()
        {
            await GetNetworkSettingsAsync()
                .ConfigureAwait(false);
            return SubnetMask;
        }


        public async Task GetNetworkSettingsAsync()
        {
            var deviceUrl = Url.Combine(DanteServicePath, "devices", DanteName);
            var device = await deviceUrl.GetJsonAsync<DanteDevice>().ConfigureAwait(false);
            // A null device, null interface list or empty list all reach the throw.
            if (device?.NetworkInterfaces?.Any() == true)
            {
                // With interfaces at indices 1 and 0, interface 0 is used.
                var netInterface = device.NetworkInterfaces.OrderBy(d => d.Index).First();
                // IPAddress.Parse throws on a malformed string, so a bad netmask leaves IP already
                // updated.
                IP = IPAddress.Parse(netInterface.NetworkSettings.IpAddress);
                SubnetMask = IPAddress.Parse(netInterface.NetworkSettings.Netmask);
                IsDynamicIP = !netInterface.NetworkSettings.IsStatic;
            }
            else
                throw new InvalidOperationException("Get Network Settings failed"); 

        }

        #endregion

        [Flags]
        public enum GpioFlags : ushort
        {
            None = 0,
            ReadyLed = 0x01,
            BusyLed = 0x02,
            Beeper = 0x04
        }



        public Task<IPAddress> GetGatewayAsync()
        {
            return Task.FromResult<IPAddress>(null);

        }

        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        public Task SetLocationAsync(string location)
        {
            Location = location;
            return Task.CompletedTask;
        }

        public Task SetNameAsync(string name)
        {
            Name = name;
            return Task.CompletedTask;
        }

        public async Task<bool> VerifyDeviceTypeAsync()
        {
            try
            {
                // Any non-null device for DanteName counts as a match; every exception yields
                // false instead of propagating.
                var deviceUrl = Url.Combine(DanteServicePath, "devices", DanteName);
                var device = await deviceUrl.GetJsonAsync<DanteDevice>()
                    .ConfigureAwait(false);
                return device != null;
            }
            catch
            {
                return false;
            }

        }

        public Task ResetAsync()
        {
            return SoftResetAsync();
        }

        public DeviceVersion Version { get; set; }


        public Task<DeviceVersion> GetVersionAsync()
        {
            return Task.FromResult<DeviceVersion>(null);

        }

        public Task SetIdentifyAsync(bool identify)
        {


            // identify true gives 0x01 | 0x02 | 0x04 = 7; false sends 0.
            var flags = GpioFlags.None;
            if (identify)
            {
                flags |= GpioFlags.ReadyLed;
                flags |= GpioFlags.BusyLed;
                flags |= GpioFlags.Beeper;
            }
            // The mask has all 32 bits set, while the value carries only the three flag bits.
            var value = new GpioValues()
            {
                Mask = uint.MaxValue,
                Value = (uint)flags

            };

            var deviceUrl = Url.Combine(DanteServicePath, "devices", DanteName,"gpio");
            return deviceUrl.PutJsonAsync(value);

        }

        public IPAddress IP { get; set; }
        IContainsSubunits ISubunit.Owner { get; set; }
        string ISubunit.UniqueIdentifier => Mac;

        /// <summary>
        /// Subclasses can raise CameOnline and CameOffline through these overridable hooks.
        /// </summary>
        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            CameOnline?.Invoke(this, e);
        }

        protected virtual void OnCameOffline(CameOfflineEventArgs e)
        {
            CameOffline?.Invoke(this, e);
        }
    }
}
