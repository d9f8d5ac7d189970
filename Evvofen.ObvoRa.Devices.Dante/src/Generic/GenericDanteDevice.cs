/*
 * Represents one Dante device reached through a REST service at DanteServicePath, with each
 * request addressed by the device's Dante name under "devices". Reads go through
 * GetDeviceModelAsync, which fetches the device JSON into DeviceModel under a single-entry lock
 * and reuses it until ModelCacheTime passes or a write marks it dirty. The getters then copy
 * fields from the first network interface into the matching properties. Writes POST to rename,
 * reset or network sub-paths and then mark the cache dirty. Online state follows whether the last
 * fetch succeeded.
 */
using Flurl;
using Flurl.Http;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Events;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.Generic
{
    public class GenericDanteDevice : IDanteModule, ISubunit, IDhcpEnabled, IFactoryResettable, IDevice, IDnsDevice, IHostAddressable
    {
        /// <summary>
        /// Backing field for IsOnline, so that the online and offline events fire only on a real
        /// transition.
        /// </summary>
        private bool _isOnline;

        /// <summary>
        /// Count of 1, so fetching and invalidation exclude each other; both acquire it and release
        /// it in a finally block.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _modelLocker = new System.Threading.SemaphoreSlim(1);

        /// <summary>
        /// Starts true so the first read always fetches; write methods set it after their POST, and
        /// a successful fetch clears it.
        /// </summary>
        private bool _cacheDirty = true;

        /// <summary>
        /// When true, SetIPAsync sends reboot=true with the network update; when false, it raises
        /// RebootRequired afterwards instead.
        /// </summary>
        public bool RebootOnUpdate { get; set; } = true;

        public GenericDanteDevice(string danteServicePath)
        {
            // A whitespace-only path is rejected just like null, and both cases throw
            // ArgumentNullException.
            if (string.IsNullOrWhiteSpace(danteServicePath))
                throw new ArgumentNullException(nameof(danteServicePath));

            DanteServicePath = danteServicePath;
        }

        public GenericDanteDevice(string danteServicePath, string danteName) : this(danteServicePath)
        {
            DanteName = danteName;
        }

        internal string DanteServicePath { get; }

        /// <summary>
        /// The last fetched device JSON; null before the first fetch and after any failed fetch.
        /// </summary>
        private DanteDevice DeviceModel { get; set; }

        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        public virtual async Task ResetToFactoryDefaultsAsync()
        {
            // Posts an empty body to the factory reset path, then forces the next read to refetch
            // the changed device.
            await Url.Combine(DanteServicePath, "devices", DanteName, "reset", "factory").PostJsonAsync(null).ConfigureAwait(false);
            await InvalidateCacheAsync().ConfigureAwait(false);
        }

        public IPAddress IP { get; set; }

        public string DanteName { get; set; }

        public virtual async Task SetDanteNameAsync(string danteName)
        {
            // Equal names, including both null, return without sending any request.
            if (DanteName == danteName)
            {
                return;
            }

            if (DanteName != null)
            {
                // The new name is sent to the old name's path; DanteName changes only after the
                // POST succeeds, so later URLs use the new name.
                await Url.Combine(DanteServicePath, "devices", DanteName, "rename").PostJsonAsync(danteName);
                DanteName = danteName;
                await InvalidateCacheAsync().ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("Dante Name is null.");
            }
        }

        public async Task SoftResetAsync()
        {
            if (DanteName != null)
            {
                await Url.Combine(DanteServicePath, "devices", DanteName, "reset").PostJsonAsync(null).ConfigureAwait(false);
                await InvalidateCacheAsync().ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("Dante Name is null.");
            }
        }

        public string DanteModelName { get; set; }

        public async Task<string> GetDanteModelNameAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);
            // Refreshes the cached model if it is stale, then stores and returns its model name,
            // or null if no model was fetched.
            return DanteModelName = DeviceModel?.ModelName;
        }

        public IPAddress SubnetMask { get; set; }

        public IPAddress Gateway { get; set; }

        [ReadOnly(true)]
        public virtual string Name { get => DanteName; set { } }

        [ReadOnly(true)]
        public string Description { get; set; }

        [ReadOnly(true)]
        public virtual string Location { get; set; }

        public string Mac { get; set; }

        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                // Assigning the current value again raises nothing; when set from
                // GetDeviceModelAsync, handlers run while the model lock is still held.
                if (_isOnline != value)
                {
                    _isOnline = value;
                    if (_isOnline)
                        OnCameOnline(new CameOnlineEventArgs(this));
                    else
                        OnCameOffline(new CameOfflineEventArgs(this));
                }
            }
        }

        public DateTime LastResponse { get; set; }

        public DateTime LastChange { get; set; }

        /// <summary>
        /// The shorter overloads fill missing arguments from the current SubnetMask and Gateway
        /// properties.
        /// </summary>
        public Task SetIPAsync(IPAddress ip) => SetIPAsync(ip, SubnetMask);

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) => SetIPAsync(ip, subnetMask, Gateway);

        public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // A null ip falls back to the IP property, and the method throws only when both are
            // null.
            if (ip == null) ip = IP ?? throw new ArgumentNullException(nameof(ip), "Must provide IP if property not already set");

            // Fails before anything is posted if the device cannot be fetched.
            await GetDeviceModelAsync().ConfigureAwait(false);

            // A missing mask is read from the device; GetSubnetMaskAsync throws if neither the
            // device nor the property has one.
            subnetMask ??= await GetSubnetMaskAsync();

            gateway ??= await GetGatewayAsync();

            // DNS is looked up only when the property is empty, so a value set by
            // SetDnsServerAsync is sent unchanged.
            DnsServer ??= await GetDnsServerAsync();

            if (DanteName != null)
            {
                // Index 0 targets the first interface, the same one the getters read. IsStatic is
                // the inverse of DhcpEnabled, so DhcpEnabled false sends IsStatic true.
                await Url.Combine(DanteServicePath, "devices", DanteName, "network").SetQueryParam("reboot", RebootOnUpdate, NullValueHandling.Ignore).PostJsonAsync(new DanteNetworkSettings[]
                {
                    new DanteNetworkSettings()
                    {
                        IsStatic = !DhcpEnabled,
                        Index = 0,
                        IpAddress = ip.ToString(),
                        Netmask = subnetMask.ToString(),
                        Gateway = gateway?.ToString(),
                        DnsServer = DnsServer?.ToString()
                    }
                }).ConfigureAwait(false);
            }
            else
            {
                throw new InvalidOperationException("Dante Name is null.");
            }

            // Properties change only after the POST succeeds, and the old IP is captured first for
            // the event.
            var oldIP = IP;
            IP = ip;
            Gateway = gateway;
            SubnetMask = subnetMask;

            // Marked dirty before events fire, so a handler that reads device values triggers a
            // fresh fetch.
            await InvalidateCacheAsync().ConfigureAwait(false);
            IPAddressChanged?.Invoke(this, new IPChangedEventArgs(this, oldIP));
            if (!RebootOnUpdate) OnRebootRequired(new RebootRequiredEventArgs(this, "Network settings changed"));
        }

        public Task SetSubnetMaskAsync(IPAddress subnetMask) => SetIPAsync(IP, subnetMask, Gateway);

        public Task SetGatewayAsync(IPAddress gateway) => SetIPAsync(IP, SubnetMask, gateway);

        public async Task<string> GetMacAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);
            // Takes the MAC from the first interface only, and stores it where UniqueIdentifier
            // will prefer it.
            return Mac = DeviceModel?.NetworkInterfaces?.FirstOrDefault()?.MacAddress;
        }

        public virtual Task<string> GetLocationAsync() => Task.FromResult(string.Empty);

        public virtual Task<string> GetNameAsync() => Task.FromResult(Name);

        public async Task<IPAddress> GetSubnetMaskAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);

            var rnm = DeviceModel?.NetworkInterfaces?.FirstOrDefault()?.NetworkSettings?.Netmask;

            if (!string.IsNullOrWhiteSpace(rnm))
            {
                if (!IPAddress.TryParse(rnm, out IPAddress rif))
                    throw new InvalidOperationException("Invalid subnet mask");
                else
                    return SubnetMask = rif;
            }
            else if (SubnetMask is null)
            {
                throw new InvalidOperationException("Device must have subnet mask");
            }

            return SubnetMask;
        }

        public async Task<IPAddress> GetGatewayAsync() 
        {
            await GetDeviceModelAsync().ConfigureAwait(false);

            var rnm = DeviceModel?.NetworkInterfaces?.FirstOrDefault()?.NetworkSettings?.Gateway;

            // Unlike the mask, a missing gateway clears the property, and an unparseable one also
            // yields null.
            if (rnm is null)
            {
                Gateway = null;
                return Gateway;
            }
            else
                return Gateway = IPAddress.TryParse(rnm, out var rif) ? rif : null;
        }

        public virtual Task SetLocationAsync(string location)
        {
            Location = location;
            return Task.CompletedTask;
        }

        public virtual Task SetNameAsync(string name)
        {
            Name = name;
            return Task.CompletedTask;
        }

        public async Task<bool> VerifyDeviceTypeAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);
            return DeviceModel != null;
        }

        public Task ResetAsync() => SoftResetAsync();

        public DeviceVersion Version { get; set; }
        public virtual async Task<DeviceVersion> GetVersionAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);
            var version = DeviceModel?.Manufacturer.FirmwareVersion;
            // Blank or missing firmware text yields a null Version instead of parsing.
            return Version = !string.IsNullOrWhiteSpace(version) ? DeviceVersion.Parse(version) : null;
        }

        IContainsSubunits ISubunit.Owner { get; set; }

        string ISubunit.UniqueIdentifier
        {
            get
            {
                // Prefers Mac, then DanteName, then the hash code. Mac is set only by GetMacAsync
                // or assignment, so the identifier can change over the object's life.
                return Mac ?? DanteName ?? GetHashCode().ToString();
            }
        }

        public async Task<bool> GetDhcpEnabledAsync()
        {
            await GetDeviceModelAsync().ConfigureAwait(false);
            // Only an interface that reports IsStatic true counts as static; a missing model or
            // missing settings reads as DHCP enabled.
            return DhcpEnabled = DeviceModel?.NetworkInterfaces?.FirstOrDefault()?.NetworkSettings?.IsStatic != true;
        }

        public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
        {
            // The flag must be set first, because SetIPAsync derives IsStatic from it when it
            // resends the full network settings.
            DhcpEnabled = dhcpEnabled;
            await SetIPAsync(IP, SubnetMask, Gateway).ConfigureAwait(false);
        }

        public bool DhcpEnabled { get; set; }

        string IHostAddressable.Hostname { get => DanteName; set => DanteName = value; }

        private async Task GetDeviceModelAsync()
        {
            await _modelLocker.WaitAsync();
            try
            {
                // Refetches when the cache is dirty or older than ModelCacheTime; for example, a
                // response from 12 seconds ago is stale against the 10-second limit.
                if (DateTime.Now - LastResponse > ModelCacheTime || _cacheDirty)
                {
                    var request = Url.Combine(DanteServicePath, "devices", DanteName)
                        .WithHeader("accept", "application/json")
                        .WithTimeout(TimeSpan.FromSeconds(3));

                    DeviceModel = await request.GetJsonAsync<DanteDevice>().ConfigureAwait(false);

                    IsOnline = true;

                    _cacheDirty = false;
                    LastResponse = DateTime.Now;
                }
            }
            catch
            {
                // On any failure the device is marked offline, its model is dropped and the
                // exception is rethrown. LastResponse and the dirty flag stay unchanged, so the
                // next read tries again.
                IsOnline = false;
                DeviceModel = null;
                throw;
            }
            finally
            {
                _modelLocker.Release();
            }
        }

        private async Task InvalidateCacheAsync()
        {
            // Waiting for the lock means an invalidation during a fetch lands after that fetch, so
            // the fetch cannot clear it.
            await _modelLocker.WaitAsync();
            try
            {
                _cacheDirty = true;
            }
            finally
            {
                _modelLocker.Release();
            }
        }

        protected virtual void OnCameOnline(CameOnlineEventArgs e)
        {
            CameOnline?.Invoke(this, e);
        }

        protected virtual void OnCameOffline(CameOfflineEventArgs e)
        {
            CameOffline?.Invoke(this, e);
        }

        protected virtual void OnRebootRequired(RebootRequiredEventArgs e)
        {
            RebootRequired?.Invoke(this, e);
        }

        Task<string> IHostAddressable.GetHostnameAsync()
        {
            // Returns the cached name without contacting the service.
            return Task.FromResult(DanteName);
        }

        Task IHostAddressable.SetHostnameAsync(string hostname)
        {
            return SetDanteNameAsync(hostname);
        }

        public IPAddress DnsServer { get; set; }

        public async Task<IPAddress> GetDnsServerAsync()
        {
            await GetDeviceModelAsync();

            var rnm = DeviceModel?.NetworkInterfaces.FirstOrDefault()?.NetworkSettings?.DnsServer;

            // A blank or unparseable DNS server stores and returns null.
            return DnsServer = !String.IsNullOrWhiteSpace(rnm) && IPAddress.TryParse(rnm, out IPAddress rif) ? rif : null;
        }

        public async Task SetDnsServerAsync(IPAddress dnsServer)
        {
            DnsServer = dnsServer ?? IPAddress.Any;
            await SetIPAsync(IP, SubnetMask, Gateway);
        }

        /// <summary>
        /// Static, so every instance shares the same 10-second cache lifetime.
        /// </summary>
        public static TimeSpan ModelCacheTime { get; } = TimeSpan.FromSeconds(10);
    }
}
