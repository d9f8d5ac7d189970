using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.Helpers;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Events;
using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    /// <summary>
    ///  Base class for all Titan One devices
    /// </summary>
    public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IIednetDevice, IInputDevice<IMutableAuxInputChannel>, IRequiresInitialization, IDisposable, IAuthorizable, IFactoryResettable, IWebConfigurable, IRequiresMakePermanent, IDhcpEnabled
    {
        private readonly ConcurrentDictionary<string, AmbientChannel> _ambientChannelCache = new ConcurrentDictionary<string, AmbientChannel>();
        private readonly SemaphoreSlim _connectionLocker = new SemaphoreSlim(1);
        private readonly ConcurrentDictionary<string, CrossMux> _crossMuxCache = new ConcurrentDictionary<string, CrossMux>();
        private readonly ConcurrentDictionary<string, DelayModule> _delayCache = new ConcurrentDictionary<string, DelayModule>();
        private readonly ConcurrentDictionary<string, Filter> _filterCache = new ConcurrentDictionary<string, Filter>();
        private readonly ConcurrentDictionary<string, GainModule> _gainCache = new ConcurrentDictionary<string, GainModule>();
        private readonly ConcurrentDictionary<string, Meter> _meterCache = new ConcurrentDictionary<string, Meter>();
        private readonly ConcurrentDictionary<string, PagingChannel> _pagingChannelCache = new ConcurrentDictionary<string, PagingChannel>();
        private readonly ConcurrentDictionary<string, Selector> _selectorCache = new ConcurrentDictionary<string, Selector>();
        private readonly ConcurrentDictionary<string, TestPoint> _testPointCache = new ConcurrentDictionary<string, TestPoint>();
        private readonly SemaphoreSlim _logicRegistrationLocker = new SemaphoreSlim(1);
        protected readonly IList<IInputChannel> inputs;

        #region Fields

        private IPAddress _cachedIpUntilReset;

        private TitanOneConnection _connection;

        private bool _disposed;

        private SubscriptionRecord _faultSubscription;

        private IPAddress _ip;

        private EventHandler<LogicInputStateChangedEventArgs> _logicInputStateChanged;
        private SubscriptionRecord _logicInputSubscription;

        private SubscriptionRecord _meterSubscription;
        
        private bool _registered;

        protected IPAddress CachedIpUntilReset;

        #endregion

        protected TitanOneFrame()
        {
            // Input numbers start at 1 for each kind: logic inputs 1 to 4 and aux inputs 1 to 12.
            // Lookups by number filter by kind first, so logic 1 and aux 1 do not clash.
            inputs = new List<IInputChannel>()
            {
                new TitanOneLogicInputChannel(this, 1),
                new TitanOneLogicInputChannel(this, 2),
                new TitanOneLogicInputChannel(this, 3),
                new TitanOneLogicInputChannel(this, 4),
                new TitanOneAuxInputChannel(this, 1),
                new TitanOneAuxInputChannel(this, 2),
                new TitanOneAuxInputChannel(this, 3),
                new TitanOneAuxInputChannel(this, 4),
                new TitanOneAuxInputChannel(this, 5),
                new TitanOneAuxInputChannel(this, 6),
                new TitanOneAuxInputChannel(this, 7),
                new TitanOneAuxInputChannel(this, 8),
                new TitanOneAuxInputChannel(this, 9),
                new TitanOneAuxInputChannel(this, 10),
                new TitanOneAuxInputChannel(this, 11),
                new TitanOneAuxInputChannel(this, 12),
            };
        }

        /// <summary>
        ///  Username for HTTP API
        /// </summary>
        public string Username { get; set; } = "evvofen";

        /// <summary>
        ///  Password for HTTP API
        /// </summary>
        public string Password { get; set; } = "PASSWORD_PLACEHOLDER";

        /// <summary>
        ///  Subscription service
        /// </summary>
        private Components.TitanOneSubscription Subscriber { get; set; }

        /// <summary>
        ///  System type ID
        /// </summary>
        public abstract SystemTypes SystemTypeID { get; }

        /// <summary>
        ///  Get whether the frame is connected
        /// </summary>
        public async Task<bool> IsConnectedAsync()
        {
            // The connection state is read under the connection lock; if the lock is not taken
            // within ConnectionTimeout the frame is reported as not connected instead of waiting
            // longer.
            if (await _connectionLocker.WaitAsync(ConnectionTimeout).ConfigureAwait(false))
            {
                try
                {
                    return _connection?.Valid ?? false;
                }
                finally
                {
                    _connectionLocker.Release();
                }
            }
            return false;
        }
        
        /// <summary>
        /// Destroys subscription channels and closes the connection
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        ///  Reset the device to factory defaults
        /// </summary>
        public async Task ResetToFactoryDefaultsAsync()
        {
            var message = SystemMessage.CreateReset();
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            await connection.SendMessageAsync(message).ConfigureAwait(false);
            // The reset command is given two seconds to take effect before the reboot is sent;
            // errors from the reboot are ignored because the unit may already be restarting.
            await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            try
            {
                await ResetAsync().ConfigureAwait(false);
            }
            catch
            {
                // ignored
            }

            // After a factory reset the earlier address is no longer expected, so IP falls back to
            // _ip.
            _cachedIpUntilReset = null;
        }

        #region Events

        public event EventHandler<CameOnlineEventArgs> CameOnline;

        public event EventHandler<CameOfflineEventArgs> CameOffline;

        public event EventHandler<RebootRequiredEventArgs> RebootRequired;

        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        #endregion

        #region Properties

        /// <summary>
        ///  IP Address of frame
        /// </summary>
        public IPAddress IP
        {
            // While a change of address waits for a reboot, the previous address is reported.
            get => _cachedIpUntilReset ?? _ip;
            set
            {
                _ip = value;
                // Assigning IP directly drops any address kept from a pending change.
                _cachedIpUntilReset = null;
            }
        }

        /// <summary>
        ///  Inputs of the frame
        /// </summary>
        public IEnumerable<IInputChannel> Inputs => inputs;

        public ILogicInputChannel this[int inputNumber]
        {
            get
            {
                // Returns null when no logic input has that number.
                var input = Inputs.OfType<ILogicInputChannel>().FirstOrDefault(i => i.InputNumber == inputNumber);
                return input;
            }
        }

        IEnumerable<ILogicInputChannel> IInputDevice<ILogicInputChannel>.Inputs => Inputs.OfType<ILogicInputChannel>();

        /// <summary>
        /// Network settings, Subnet mask
        /// </summary>
        public IPAddress SubnetMask { get; set; }

        /// <summary>
        /// Network settings, Default gateway
        /// </summary>
        public IPAddress Gateway { get; set; }

        /// <summary>
        /// Friendly name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Description of the device
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Physical location of the device
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        ///  Hardware address of device
        /// </summary>
        public string Mac { get; set; }

        /// <summary>
        /// Whether the device is online
        /// </summary>
        public bool IsOnline { get; set; }

        /// <summary>
        /// Last time status was updated
        /// </summary>
        public DateTime LastResponse { get; set; }

        /// <summary>
        /// Last time the status was changed
        /// </summary>
        public DateTime LastChange { get; set; }

        /// <summary>
        ///  Whether to use dynamic or static IP addressing
        /// </summary>
        public bool DhcpEnabled { get; set; }

        #endregion

        #region Network

        /// <summary>
        ///  Set the IP address for the frame
        /// </summary>
        /// <param name="ip">The IP address</param>
        public Task SetIPAsync(IPAddress ip)
        {
            return SetIPAsync(ip, null, null);
        }

        /// <summary>
        ///  Set the IP address of the frame
        /// </summary>
        /// <param name="ip">IP address to set</param>
        /// <param name="subnetMask">Subnet mask of the network</param>
        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return SetIPAsync(ip, subnetMask, null);
        }

        /// <summary>
        ///  Determine if the network address is dynamic
        /// </summary>
        public async Task<bool> GetDhcpEnabledAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            var config = await connection.GetAsync<Network>(PathNetwork()).ConfigureAwait(false);
            if (config == null)
                throw new TimeoutException("Could not retrieve network settings");
            DhcpEnabled = config.Ip == "0.0.0.0";
            return DhcpEnabled;
        }

        /// <summary>
        /// Toggles DHCP On or Off
        /// </summary>
        /// <param name="dhcpEnabled"></param>
        /// <returns></returns>
        public async Task SetDhcpEnabledAsync(bool dhcpEnabled)
        {
            // Turning DHCP off writes the current IP back as a static address, so IP must be known
            // before calling this.
            if (dhcpEnabled)
                await SetIPAsync(IPAddress.Any, SubnetMask, Gateway);
            else
                await SetIPAsync(IP, SubnetMask, Gateway);

            DhcpEnabled = dhcpEnabled;
        }

        /// <summary>
        ///  Set the IP address of the device
        /// </summary>
        /// <param name="ip">IP address to set</param>
        /// <param name="subnetMask">Subnet mask of the network</param>
        /// <param name="gateway">Default gateway</param>
        public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            var config = await connection.GetAsync<Network>(PathNetwork()).ConfigureAwait(false);
            if (config == null)
                throw new TimeoutException("Could not retrieve network settings");
            var reboot = false;
            if (ip != null)
            {
                // A reboot is only flagged when the posted value differs from what the device
                // reports, so writing the same address again raises no RebootRequired event.
                reboot = config.Ip != ip.ToString();
                config.Ip = ip.ToString();
                // The address in use before the first change is kept so IP keeps returning it
                // until the device reboots or the address is set directly; the device keeps
                // answering on that address until then.
                _cachedIpUntilReset = _cachedIpUntilReset ?? _ip;
                _ip = ip;
            }
            else
            {
                // With no address given, the known address is written back so the posted
                // configuration keeps a valid Ip field; this requires _ip to have been set.
                // A device using DHCP keeps its reported address and address type.
                if (config.Ip != IPAddress.Any.ToString())
                    config.Ip = _ip.ToString();
            }
            config.AddressType = ip == null ? config.AddressType : (Equals(ip, IPAddress.Any) ? "dynamic" : "static");
            if (subnetMask != null)
            {
                reboot = reboot || config.Subnet != subnetMask.ToString();
                config.Subnet = subnetMask.ToString();
            }
            if (gateway != null)
            {
                reboot = reboot || config.Gateway != gateway.ToString();
                config.Gateway = gateway.ToString();
            }
            // Statistics are read-only data from the GET and are dropped so they are not posted
            // back.
            config.Statistics = null;
            if (await connection.PostAsync(PathNetwork(), config).ConfigureAwait(false))
            {
                // Local values change only after the device accepts the post; a null argument
                // keeps the current value.
                _ip = ip ?? _ip;
                SubnetMask = subnetMask ?? SubnetMask;
                Gateway = gateway ?? Gateway;
                if(reboot)
                    OnRebootRequired(new RebootRequiredEventArgs(this, "IP Address Changed"));
            }
            else
            {
                throw new Exception("Could not set IP, Subnet, and/or Gateway");
            }
        }
        public async Task ClearPageBitAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            var supervisorConfig = await connection.GetAsync<PageSupervisor>("/pagesupervisor").ConfigureAwait(false);
            // If the supervisor settings cannot be read nothing is changed and no error is raised.
            if (supervisorConfig != null)
            {
                // Loop through all the paging channels and turn the page on/off off
                foreach (var pagingChannel in supervisorConfig.Pagingchannels)
                {
                    // Setting PageOnOff to 0 on every paging channel turns paging off across the
                    // frame before the list is written back in one post.
                    pagingChannel.PageOnOff = 0;
                }
                // Then write it back
                if (!await connection.PostAsync("/pagesupervisor/pagingchannels", supervisorConfig.Pagingchannels).ConfigureAwait(false))
                {
                    throw new Exception("Failed to clear page bit");
                }
            }
        }

        public async Task<T112> GetFullConfigurationAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            // "/" returns the whole device configuration in a single request.
            return await connection.GetAsync<T112>("/").ConfigureAwait(false);
        }

        /// <summary>
        ///  Set the subnet mask of the network
        /// </summary>
        /// <param name="subnetMask">Subnet mask to set</param>
        public Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return SetIPAsync(null, subnetMask, null);
        }

        /// <summary>
        ///  Set the default gateway of the network
        /// </summary>
        /// <param name="gateway">Gateway to set</param>
        public Task SetGatewayAsync(IPAddress gateway)
        {
            return SetIPAsync(null, null, gateway);
        }

        /// <summary>
        ///  Get the MAC address
        /// </summary>
        public async Task<string> GetMacAsync()
        {
            try
            {
                // The ARP lookup is tried first, without a call to the device; any failure or
                // empty result falls through to reading the network settings over the connection.
                var mac = await ArpHelper.GetMacAddressAsync(IP).ConfigureAwait(false);
                // The MAC is normalised to upper case without separators, for example
                // "00-1a-2b-3c-4d-5e" becomes "001A2B3C4D5E".
                Mac = mac?.ToUpper().Replace("-", string.Empty).Replace(":", string.Empty);
                if (!string.IsNullOrWhiteSpace(Mac))
                    return Mac;
            }
            catch
            {
                // ignored
            }

            var connection = await GetConnectionAsync().ConfigureAwait(false);
            var network = await connection.GetAsync<Network>(PathNetwork()).ConfigureAwait(false);
            if (network != null)
            {
                Mac = network.Mac.ToUpper().Replace("-", string.Empty).Replace(":", string.Empty);
                return Mac;
            }

            // Null means neither the ARP lookup nor the device returned a hardware address.
            return null;
        }

        /// <summary>
        ///  Get a string description of the device location
        /// </summary>
        /// <returns>The location</returns>
        public Task<string> GetLocationAsync()
        {
            return Task.FromResult(Location);
        }

        /// <summary>
        ///  Get the name of the device
        /// </summary>
        /// <returns>The name of the device</returns>
        public async Task<string> GetNameAsync()
        {
            var supervisor = await GetDeviceInfoAsync().ConfigureAwait(false);
            // The cached Name is replaced even when the device returns nothing, so it can become
            // null.
            return Name = supervisor?.Name;
        }

        /// <summary>
        /// Get the device info. 
        /// </summary>
        /// <returns></returns>
        private async Task<FrameSupervisor> GetDeviceInfoAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            try
            {
                var supervisor = await connection.GetAsync<FrameSupervisor>(PathFrameSupervisor()).ConfigureAwait(false);
                return supervisor;
            }
            catch (AggregateException ex) when (ex.InnerException != null)
            {
                // The inner exception is rethrown through a faulted task so callers see the real
                // error instead of the AggregateException wrapper.
                return await Task.FromException<FrameSupervisor>(ex.InnerException).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Get the Network configuration from the frame
        /// </summary>
        /// <returns></returns>
        private async Task<Network> GetNetworkAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            try
            {
                var network = await connection.GetAsync<Network>(PathNetwork()).ConfigureAwait(false);
                return network;
            }
            catch (AggregateException ex) when (ex.InnerException != null)
            {
                return await Task.FromException<Network>(ex.InnerException).ConfigureAwait(false);
            }
        }

        /// <summary>
        ///  Get the subnet mask of the device
        /// </summary>
        /// <returns>IP Address of subnet</returns>
        public async Task<IPAddress> GetSubnetMaskAsync()
        {
            var network = await GetNetworkAsync().ConfigureAwait(false);
            // An empty subnet from the device is stored as null; a non-empty value that is not a
            // valid address makes IPAddress.Parse throw.
            return SubnetMask = string.IsNullOrWhiteSpace(network.Subnet) ? null : IPAddress.Parse(network.Subnet);
        }

        /// <summary>
        ///  Get the device's set default gateway
        /// </summary>
        /// <returns>IP Address of gateway</returns>
        public async Task<IPAddress> GetGatewayAsync()
        {
            var network = await GetNetworkAsync().ConfigureAwait(false);
            return Gateway = string.IsNullOrWhiteSpace(network.Gateway) ? null : IPAddress.Parse(network.Gateway);
        }

        /// <summary>
        ///  Set the physical location of this device
        /// </summary>
        /// <param name="location">Location to set</param>
        public async Task SetLocationAsync(string location)
        {
            var config = await GetFrameSupervisorAsync().ConfigureAwait(false);
            if(config == null)
                throw new TimeoutException("Could not get frame information");
            config.Location = location;
            // Location is cached only after the device accepts the change.
            if (await (await GetConnectionAsync().ConfigureAwait(false)).PostAsync(PathFrameSupervisor(), config).ConfigureAwait(false))
                Location = location;
            else
                throw new Exception("Could not set location");
        }

        /// <summary>
        ///  Set the name of the device
        /// </summary>
        /// <param name="name">Name to set</param>
        public async Task SetNameAsync(string name)
        {
            var config = await GetFrameSupervisorAsync().ConfigureAwait(false);
            if(config == null)
                throw new TimeoutException("Could not get frame information");
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            config.Name = name;
            if (await connection.PostAsync(PathFrameSupervisor(), config).ConfigureAwait(false))
                Name = name;
            else
                throw new Exception("Could not set name");
        }

        /// <summary>
        /// Verify that the system type is correct 
        /// </summary>
        /// <returns></returns>
        public Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() =>
            {
                // Runs on the thread pool because Send is synchronous; a null response makes
                // systemType null, so the check returns false.
                var systemType = new RequestNetworkStatus().Send(IP.ToString(), this)?.SystemType;
                return systemType == SystemTypeID;
            });
        }

        #endregion

        #region System

        public abstract Task<bool> InitializeAsync();
        public abstract bool IsInitialized { get; }

        /// <summary>
        /// Restart the device
        /// </summary>
        public virtual async Task ResetAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            try
            {
                var message = SystemMessage.CreateReboot();
                await connection.SendMessageAsync(message).ConfigureAwait(false);
                // This clears both the protected CachedIpUntilReset and the private
                // _cachedIpUntilReset.
                CachedIpUntilReset = null;
                _cachedIpUntilReset = null;
            }
            catch
            {
                //ignored
            }
        }

        private async Task<Model.System> GetSystemAsync()
        {
            var connection = await GetConnectionAsync().ConfigureAwait(false);
            return await connection.GetAsync<Model.System>(PathSystem()).ConfigureAwait(false);
        }

        /// <summary>
        ///  Get the firmware version of this device
        /// </summary>
        /// <returns>The firmware version</returns>
        public async Task<DeviceVersion> GetVersionAsync()
        {
            var system = await GetSystemAsync().ConfigureAwait(false);
            if(system == null)
                throw new TimeoutException("Could not get frame information");
            // Only the "application" entry counts; its first space-separated token is parsed, so
            // "1.2.3 build" gives "1.2.3". Without that entry null is returned and Version keeps
            // its value.
            if (system.Versions?.ContainsKey("application") ?? false)
                return Version = DeviceVersion.Parse(system.Versions["application"].Split(' ')[0]);

            return null;

        }

        /// <summary>
        ///  Get the firmware version of this device
        /// </summary>
        /// <returns>The firmware version</returns>
        public DeviceVersion Version { get; set; }
        #endregion
        
        #region Aux Inputs

        IEnumerable<IMutableAuxInputChannel> IInputDevice<IMutableAuxInputChannel>.Inputs =>
            Inputs.OfType<IMutableAuxInputChannel>();

        IMutableAuxInputChannel IInputDevice<IMutableAuxInputChannel>.this[int channelNumber] =>
            ((IInputDevice<IMutableAuxInputChannel>) this).Inputs.FirstOrDefault(i => i.InputNumber == channelNumber);

        #endregion

        #region Supervised Inputs

        IEnumerable<ISupervisedLogicInputChannel> IInputDevice<ISupervisedLogicInputChannel>.Inputs =>
            Inputs.OfType<ISupervisedLogicInputChannel>();

        ISupervisedLogicInputChannel IInputDevice<ISupervisedLogicInputChannel>.this[int inputNumber] =>
            Inputs.OfType<ISupervisedLogicInputChannel>().FirstOrDefault(i => i.InputNumber == inputNumber);

        #endregion

        #region Logic Inputs

        /// <summary>
        ///  Event handler for a physical logic input calling SetState()
        /// </summary>
        public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
        {
            add
            {
                try
                {
                    // Removing before adding keeps one subscription per handler, so adding the
                    // same delegate twice still leaves a single copy in the invocation list.
                    if (_logicInputStateChanged != null)
                        _logicInputStateChanged -= value;
                    _logicInputStateChanged += value;
                    // Registration runs on the thread pool and is not awaited, so the add accessor
                    // returns at once; failures inside RegisterForLogicInputsAsync are not caught
                    // by this try block.
                    Task.Run(() => RegisterForLogicInputsAsync(LogicInputs_Callback)).Forget();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    if (_logicInputStateChanged != null)
                        _logicInputStateChanged -= value;
                }
            }
            remove
            {
                try
                {
                    if (_logicInputStateChanged != null)
                        _logicInputStateChanged -= value;
                    // The device subscription is dropped only when the last handler has been
                    // removed; while any handler remains the subscription stays active.
                    if (_logicInputStateChanged == null)
                        Task.Run(UnregisterForLogicInputsAsync).Forget();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        ///  Register for logic input change events
        /// </summary>
        /// <param name="callback">Callback function</param>
        private async Task RegisterForLogicInputsAsync(Action<LogicInputEvent> callback)
        {
            await _logicRegistrationLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                // _registered guards against posting a second "/subscription" when several
                // handlers are added, since each add starts a registration task. The semaphore
                // makes the check and the set happen as one step.
                if (!_registered)
                {
                    var connection = await GetConnectionAsync().ConfigureAwait(false);
                    // The local callback is registered before the subscription is posted, so
                    // events the device sends right after subscribing already have a handler.
                    connection.RegisterEvent("logicInputs", callback);
                    _logicInputSubscription = await connection.PostAsync<SubscriptionRecord>("/subscription", new[] { "logicInputs" }).ConfigureAwait(false);
                    _registered = true;
                }
            }
            finally
            {
                _logicRegistrationLocker.Release();
            }
        }

        /// <summary>
        ///  Unregister for logic input change events
        /// </summary>
        private async Task UnregisterForLogicInputsAsync()
        {
            await _logicRegistrationLocker.WaitAsync().ConfigureAwait(false);
            try
            {
                var connection = await GetConnectionAsync().ConfigureAwait(false);
                if (_logicInputSubscription != null)
                {
                    // The device subscription is deleted by its id only when one was recorded; the
                    // local event registration and the _registered flag are cleared either way.
                    await connection.DeleteAsync($"/subscription/{_logicInputSubscription.Id}").ConfigureAwait(false);
                    _logicInputSubscription = null;
                }
                connection.UnregisterEvent("logicInputs");
                _registered = false;
            }
            finally
            {
                _logicRegistrationLocker.Release();
            }
        }

        #endregion
    }

}
