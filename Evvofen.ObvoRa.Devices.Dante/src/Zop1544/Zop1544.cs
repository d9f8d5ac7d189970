/*
 * Drives one networked amplifier through the SNMP-style properties of its Mib. It exposes twelve
 * input channels and four output channels as nested objects, and each of them routes its calls
 * back through the owning device's Mib. Network settings, group and frame numbers, locate, fault,
 * save and reset commands go straight to the Mib, and many getters also keep what they read in a
 * cached property. After an IP change the previous address is held in a cache until a reset or a
 * direct IP assignment clears it. Button-activity reports arrive through the shared service talker
 * singleton, which the constructor subscribes to and Dispose detaches from.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.Reporter;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dante.Zop1544
{
    /// <summary>
    /// The twelve input objects are built once in the constructor. The four output channels are
    /// created lazily on first access to Channels. Every nested channel holds a reference back to
    /// this device and reads or writes through its Mib.
    /// </summary>
    public class Zop1544 : DanteOutputSnmpDevice<Zop1544Mib, IZop1544OutputChannel>, IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IInputDevice<IAuxInputChannel>, IDisposable, IRequiresMakePermanent, ILocatable, IFactoryResettable, IDhcpEnabled, IRequiresInitialization
    {
        /// <summary>
        /// Set by the first Dispose call, so later calls, including the finalizer's, do nothing
        /// more.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Backing delegate for LogicInputStateChanged. Every logic and supervised input channel
        /// forwards its own subscriptions here, so one button report reaches all subscribers no
        /// matter which object they subscribed through.
        /// </summary>
        private EventHandler<LogicInputStateChangedEventArgs> _logicInputStateChanged;
        /// <summary>
        /// Filled on the first read of Channels and guarded by locking on the list itself. The
        /// capacity of 4 matches the four channels added there.
        /// </summary>
        private readonly List<IZop1544OutputChannel> _channels = new List<IZop1544OutputChannel>(4);
        
        public Zop1544(string danteServicePath) : base(danteServicePath, 2)
        {
            // Logic inputs are numbered 1–4 and supervised inputs 5–8. Those numbers are also used
            // as 1-based indexes into LogicInputStatuses, and minus 5 into SupervisedInputs. Aux
            // inputs reuse numbers 1–4 and are told apart from logic inputs only by the type
            // filtering in the explicit interface members.
            Inputs = new List<IInputChannel>{
                new Zop1544LogicInputChannel(this, 1), 
                new Zop1544LogicInputChannel(this, 2), 
                new Zop1544LogicInputChannel(this, 3), 
                new Zop1544LogicInputChannel(this, 4), 
                new Zop1544SupervisedLogicInputChannel(this, 5), 
                new Zop1544SupervisedLogicInputChannel(this, 6), 
                new Zop1544SupervisedLogicInputChannel(this, 7), 
                new Zop1544SupervisedLogicInputChannel(this, 8), 
                new Zop1544AuxInputChannel(this, 1), 
                new Zop1544AuxInputChannel(this, 2), 
                new Zop1544AuxInputChannel(this, 3), 
                new Zop1544AuxInputChannel(this, 4)
            };
            // Subscribes to a process-wide singleton. Only Dispose(true) removes this handler, so
            // a device that is dropped without Dispose keeps being called for every message the
            // talker receives.
            GarriNorServiceTalker.Instance.MessageReceived += ServiceTalker_MessageReceived;
        }
        
        /// <summary>
        ///     The typeId of the device. The actual value of this may vary from what the hardware reports as its system type in
        ///     the EVVOFEN.NET network.
        /// </summary>
        /// <remarks>
        ///     By convention, if/when a new system type is added, it will be subtracted by 4096 here to align the type Id of the
        ///     software with the hardware.
        /// </remarks>
        public override Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes SystemTypeID => (Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes)30736;
        
        /// <summary>
        /// Shared by all four output channels through their BgmLevel property. It therefore holds
        /// whichever channel's background level was read or written last, not a per-channel value.
        /// </summary>
        public double BgmLevel {
            get;
            set;
        }
        
        /// <summary>
        /// Lazy creation happens under the lock, so concurrent first readers never add the channels
        /// twice. The list itself is returned, not a copy. The names AmpIn1–AmpIn4 become each
        /// channel's DanteChannelName.
        /// </summary>
        public override IEnumerable<IZop1544OutputChannel> Channels {
            get {
                lock (_channels) {
                    if (_channels.Count == 0) {
                        // Channel numbers start at 1. The channel objects subtract 1 when they
                        // index the per-channel Mib tables, so channel 1 uses index 0.
                        _channels.Add(new Zop1544OutputChannel(this, 1, "AmpIn1"));
                        _channels.Add(new Zop1544OutputChannel(this, 2, "AmpIn2"));
                        _channels.Add(new Zop1544OutputChannel(this, 3, "AmpIn3"));
                        _channels.Add(new Zop1544OutputChannel(this, 4, "AmpIn4"));
                    }

                    return _channels;
                }
            }
        }
        
        /// <summary>
        /// Works on the Value held by the Mib property object and awaits no device call.
        /// GetGroupNumberAsync and SetGroupNumberAsync are the methods that read and write the
        /// device and then refresh this value.
        /// </summary>
        public override byte GroupNumber {
            get => (byte)(int)Mib.ControlSection.GeneralSection.GroupNumber.Value;
            set => Mib.ControlSection.GeneralSection.GroupNumber.Value = value;
        }
        
        /// <summary>
        /// Same pattern as GroupNumber, backed by the FrameNumber property of the general section.
        /// </summary>
        public override ushort FrameNumber {
            get => (byte)(int)Mib.ControlSection.GeneralSection.FrameNumber.Value;
            set => Mib.ControlSection.GeneralSection.FrameNumber.Value = value;
        }
        
        /// <summary>
        /// Set once in the constructor with all twelve inputs. The typed views below filter it with
        /// OfType on every call.
        /// </summary>
        public IEnumerable<IInputChannel> Inputs {
            get;
        }
        
        /// <summary>
        /// Cached result of the last GetDhcpEnabledAsync or SetDhcpEnabledAsync call. Assigning it
        /// directly sends nothing to the device.
        /// </summary>
        public bool DhcpEnabled {
            get;
            set;
        }
        
        public async Task<bool> GetDhcpEnabledAsync() {
            var staticIP = await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.GetAsync().ConfigureAwait(false);
            return DhcpEnabled = object.Equals((staticIP?.Value ?? IPAddress.Any), IPAddress.Any);
        }
        
        public async Task SetDhcpEnabledAsync(bool dhcpEnabled) {
            if (dhcpEnabled)
                await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(IPAddress.Any).ConfigureAwait(false);
            else await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(IP).ConfigureAwait(false);
            DhcpEnabled = dhcpEnabled;
        }
        
        /// <summary>
        /// Standard dispose pattern: the real work is in Dispose(bool), and suppressing
        /// finalization stops the finalizer from calling it again.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Writes 1 to MakeFactoryDefault and returns as soon as that write completes. Nothing here
        /// waits for the device to finish.
        /// </summary>
        public async Task ResetToFactoryDefaultsAsync() {
            await Mib.ControlSection.GeneralSection.MakeFactoryDefault.SetAsync(1).ConfigureAwait(false);
        }

        #region IInputDevice<IAuxInputChannel>

        /// <summary>
        /// Returns null when no aux input has that number. Only 1–4 exist.
        /// </summary>
        IAuxInputChannel IInputDevice<IAuxInputChannel>.this[int inputNumber] {
            get => Inputs.OfType<IAuxInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);
        }

        IEnumerable<IAuxInputChannel> IInputDevice<IAuxInputChannel>.Inputs {
            get => Inputs.OfType<IAuxInputChannel>();
        }

        #endregion

        /// <summary>
        /// While an IP change from SetIPAsync is waiting for a reset, this returns the address that
        /// was in use before the change. Otherwise it returns _ip. Everything here that builds a
        /// request from IP, such as status requests and report subscriptions, uses the address this
        /// getter returns.
        /// </summary>
        public override IPAddress IP { 
            get => _cachedIpUntilReset ?? _ip;
            set {
                // Assigning IP directly drops any held-over address, so the assigned value is
                // returned from then on.
                base.IP = value;
                _cachedIpUntilReset = null;
            }
        }

        #region IDevice members

        /// <summary>
        /// Runs the blocking status request on the thread pool. No response gives false instead of
        /// an exception. Otherwise the result is true only when the reported system type equals
        /// SystemTypeID.
        /// </summary>
        public override Task<bool> VerifyDeviceTypeAsync() {
            return Task.Run(()=>{
                var statusRequest = new RequestNetworkStatus();
                var statusResponse = statusRequest.Send(IP.ToString(), this);
                if (statusResponse != null) {
                    var systemType = statusResponse.SystemType;
                    return (systemType == SystemTypeID);
                }

                return false;
            });
        }

        /// <summary>
        /// Passes a null gateway, so SetIPAsync leaves the gateway untouched.
        /// </summary>
        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask) {
            return SetIPAsync(ip, subnetMask, null);
        }

        /// <summary>
        /// Each argument that is non-null is written. The subnet goes first, then the gateway, then
        /// the IP, and the IP step also saves the settings. Before each write the device's current
        /// value is compared, to decide whether a reboot is needed.
        /// </summary>
        public override async Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway) {
            // Becomes true when a supplied setting differs from what the device currently reports,
            // or when the current value reads as null. Once it is true, the later current-value
            // reads are skipped.
            bool requireReset = false;
            if (subnetMask != null) {
                IP currSubnet = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync().ConfigureAwait(false);
                IPAddress parsedCurrentSubnet = null;
                if (currSubnet != null) {
                    try {
                        // A string that does not parse leaves parsedCurrentSubnet null, and the
                        // check below then treats the subnet as unchanged rather than forcing a
                        // reset.
                        IPAddress.TryParse(currSubnet.ToString(), out parsedCurrentSubnet);
                    }
                    catch {
                        parsedCurrentSubnet = null;
                    }
                    if (parsedCurrentSubnet != null && !parsedCurrentSubnet.Equals(subnetMask)) {
                        requireReset = true;
                    }
                }
                else {
                    // A null read of the current subnet is treated as a change.
                    requireReset = true;
                }
                // The subnet is written whether or not it changed.
                await SetSubnetMaskAsync(subnetMask).ConfigureAwait(false);
            }
            if (gateway != null) {
                // The gateway is read only when the subnet step did not already require a reset.
                if (!requireReset) {
                    IP currGateway = await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync().ConfigureAwait(false);
                    IPAddress parsedCurrentGateway = null;
                    if (currGateway != null) {
                        try {
                            IPAddress.TryParse(currGateway.ToString(), out parsedCurrentGateway);
                        }
                        catch {
                            parsedCurrentGateway = null;
                        }
                        if (parsedCurrentGateway != null && !parsedCurrentGateway.Equals(gateway)) {
                            requireReset = true;
                        }
                    }
                    else {
                        requireReset = true;
                    }
                }
                // Like the subnet, the gateway is written whether or not it differed.
                await SetGatewayAsync(gateway).ConfigureAwait(false);
            }
            if (ip != null) {
                if (!requireReset) {
                    IP currentIp = await Mib.ControlSection.NetworkSection.MainInterface.CurrentIP.GetAsync().ConfigureAwait(false);
                    IPAddress parsedCurrentIp = null;
                    if (currentIp != null) {
                        try {
                            IPAddress.TryParse(currentIp.ToString(), out parsedCurrentIp);
                        }
                        catch {
                            parsedCurrentIp = null;
                        }
                        if (parsedCurrentIp != null && !parsedCurrentIp.Equals(ip)) {
                            requireReset = true;
                        }
                    }
                    else requireReset = true;
                }
                // Writes both the static and the current address, then saves to non-volatile
                // memory without restarting.
                await Mib.ControlSection.NetworkSection.MainInterface.StaticIP.SetAsync(ip).ConfigureAwait(false);
                await Mib.ControlSection.NetworkSection.MainInterface.CurrentIP.SetAsync(ip).ConfigureAwait(false);
                await this.MakePermanentAsync(false).ConfigureAwait(false);
                // The old address goes into the cache, so IP keeps returning it until ResetAsync,
                // ResetHardAsync or the IP setter clears the cache. For example, starting at A,
                // setting B caches A; setting C afterwards caches B, and IP then returns B.
                _cachedIpUntilReset = _ip;
                _ip = ip;
                // The reboot notification can only be raised inside this IP block. A call with a
                // null ip writes the subnet or gateway but never raises it, even when requireReset
                // became true.
                if (requireReset)
                    OnRebootRequired("IP Changed");
            }
        }

        /// <summary>
        /// Reads CurrentSubnet, not StaticSubnet, and caches the value in SubnetMask before
        /// returning it.
        /// </summary>
        public override async Task<IPAddress> GetSubnetMaskAsync() {
            var address = await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.GetAsync().ConfigureAwait(false);
            SubnetMask = address;
            return SubnetMask;
        }

        /// <summary>
        /// Writes the static value first and the current value second, and updates the cached
        /// SubnetMask only after both writes succeed.
        /// </summary>
        public override async Task SetSubnetMaskAsync(IPAddress subnetMask) {
            await Mib.ControlSection.NetworkSection.MainInterface.StaticSubnet.SetAsync(subnetMask).ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentSubnet.SetAsync(subnetMask).ConfigureAwait(false);
            SubnetMask = subnetMask;
        }

        /// <summary>
        /// Same order as SetSubnetMaskAsync: static, then current, then the cached Gateway.
        /// </summary>
        public override async Task SetGatewayAsync(IPAddress gateway) {
            await Mib.ControlSection.NetworkSection.MainInterface.StaticGateway.SetAsync(gateway).ConfigureAwait(false);
            await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.SetAsync(gateway).ConfigureAwait(false);
            Gateway = gateway;
        }

        /// <summary>
        /// Reads CurrentGateway rather than StaticGateway, despite the local variable's name, and
        /// caches it in Gateway.
        /// </summary>
        public override async Task<IPAddress> GetGatewayAsync() {
            var staticAddress =
                await Mib.ControlSection.NetworkSection.MainInterface.CurrentGateway.GetAsync().ConfigureAwait(false);
            Gateway = staticAddress;
            return Gateway;
        }

        /// <summary>
        /// Writing 1 to ResetFrame is the reset that ResetWarmAsync uses; ResetHardAsync writes 2.
        /// Both clear the held-over address, so IP returns the address set by SetIPAsync
        /// afterwards.
        /// </summary>
        public override async Task ResetAsync() {
            await Mib.ControlSection.GeneralSection.ResetFrame.SetAsync(1).ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }

        /// <summary>
        /// Address in use before the last SetIPAsync. It is null when no IP change is waiting for a
        /// reset.
        /// </summary>
        IPAddress _cachedIpUntilReset;

        /// <summary>
        /// Sends the blocking status request on the thread pool and caches the parsed software
        /// version in Version.
        /// </summary>
        public override Task<DeviceVersion> GetVersionAsync() 
        {
            return Task.Run(tf);

            DeviceVersion tf() {
                var statusRequest = new RequestNetworkStatus();
                var statusResponse = statusRequest.Send(IP.ToString(), this);
                // With no reply, the previously cached Version is returned unchanged. A reply
                // whose SoftwareVersion is null passes null to DeviceVersion.Parse.
                if (statusResponse is not null) {
                    Version = DeviceVersion.Parse(statusResponse.SoftwareVersion?.ToString());
                }

                return Version;
            }
        }
        #endregion

        #region IInputDevice Members

        #region ILogicInputChannel
        
        /// <summary>
        /// Supervised inputs derive from the plain logic input class, so this lookup covers numbers
        /// 1–8, not just 1–4.
        /// </summary>
        ILogicInputChannel IInputDevice<ILogicInputChannel>.this[int inputNumber] => Inputs.OfType<ILogicInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);

        /// <summary>
        /// Yields eight inputs: the four plain logic inputs followed by the four supervised ones.
        /// </summary>
        IEnumerable<ILogicInputChannel> IInputDevice<ILogicInputChannel>.Inputs {
            get => Inputs.OfType<ILogicInputChannel>();
        }
        #endregion

        #region ISupervisedLogicInputChannel

        /// <summary>
        /// Matches only inputs 5–8. Any other number gives null.
        /// </summary>
        ISupervisedLogicInputChannel IInputDevice<ISupervisedLogicInputChannel>.this[int inputNumber] => Inputs.OfType<ISupervisedLogicInputChannel>().FirstOrDefault(a => a.InputNumber == inputNumber);

        IEnumerable<ISupervisedLogicInputChannel> IInputDevice<ISupervisedLogicInputChannel>.Inputs { get => Inputs.OfType<ISupervisedLogicInputChannel>(); }

        #endregion
        #endregion

        #region ILocatable

        /// <summary>
        /// A Zop1544 can be located by flashing the address LED.
        /// </summary>
        /// <returns><see langword="true" /> if the address LED is flashing or set to remain lit; otherwise <see langword="false"/>.</returns>
        public async Task<bool> GetLocateEnabledAsync() {
            // Any nonzero IdentifySelf value counts as enabled. The result is also stored in
            // LocateEnabled.
            Integer32? value = await Mib.ControlSection.GeneralSection.IdentifySelf.GetAsync().ConfigureAwait(false);
            return LocateEnabled = (int) value != 0;
        }

        /// <summary>
        /// A Zop1544 can be located by flashing the address LED.
        /// </summary>
        /// <param name="enabled"><see langword="true" /> if the address LED is to flash or remain lit; otherwise <see langword="false"/>.</param>
        public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = default) {
            // Writes 1 or 0 to IdentifySelf, the same property IdentifyAsync writes. LocateEnabled
            // is updated only after the write succeeds.
            await Mib.ControlSection.GeneralSection.IdentifySelf.SetAsync(enabled ? 1 : 0).ConfigureAwait(false);
            LocateEnabled = enabled;
        }

        public bool LocateEnabled {
            get;
            private set;
        }

        #endregion

        #region IRequiresMakePermanent

        /// <summary>
        /// Unlike MakePermanentAsync(bool), this writes the save command once and returns without
        /// polling for completion or restarting.
        /// </summary>
        public async Task MakePermanentAsync() {
            await Mib.ControlSection.GeneralSection.MakePermanent.SetAsync(1).ConfigureAwait(false);
        }

        #endregion

        #region IZop1544 members

        /// <summary>
        /// channel is a zero-based index from 0 to 3, one less than an output channel's
        /// ChannelNumber; for example, output channel 3 uses index 2. Calling Channels.Count() also
        /// forces the lazy channel list to be built. The same check guards every OID getter below.
        /// </summary>
        public string GetPageRelayOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetPageRelayOID: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].PageRelays.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the page mix entry for the output. SetRouteSelectorAsync writes the
        /// same table by 1-based selector number.
        /// </summary>
        public string GetPageRouteSelectorOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetPageSelectOID: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.DspSection.InputSelectSection.OutputsSection.PageMixes[channel].OID;
            }
        }

        /// <summary>
        /// Returns the OID of the same BaseGain property that GetChannelLevelAsync and
        /// SetChannelLevelAsync use for the channel.
        /// </summary>
        public string GetBaseGainOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetBaseGainOID: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.DspSection.DspChannels[channel].BaseGain.OID;
            }
        }

        /// <summary>
        /// Same paging table as GetPageRelayOid, but the background-music relay entry.
        /// </summary>
        public string GetBgmRelayOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetPageRelayOID: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].BgmRelays.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the per-channel BgmLevel that the channel's GetBgmLevelAsync and
        /// SetBgmLevelAsync read and write.
        /// </summary>
        public string GetBgmLevelOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetBgmLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].BgmLevel.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the alarm relay entry of the per-channel paging table.
        /// </summary>
        public string GetAlarmRelayOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetAlarmRelayOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].AlarmRelays.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the property the channel's emergency-level methods use.
        /// </summary>
        public string GetAlarmLevelOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetAlarmLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].AlarmLevel.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the property the channel's paging-level methods use.
        /// </summary>
        public string GetPageLevelOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetPageLevelOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.PagingSection.Channels[channel].PageLevel.OID;
            }
        }

        /// <summary>
        /// Returns the OID of the background-music counterpart of GetPageRouteSelectorOid, from the
        /// BgmMixes table.
        /// </summary>
        public string GetBgmRouteSelectorOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetBgmRouteSelectorOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return Mib.DspSection.InputSelectSection.OutputsSection.BgmMixes[channel].OID;
            }
        }

        /// <summary>
        /// Each index maps to its own named property (0 to Output1, through 3 to Output4), because
        /// the analog output selectors are separate members, not an indexable table.
        /// </summary>
        public string GetAnalogSelectOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetDanteSelectOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                // The range check above limits channel to 0–3, so the default arm is not reached
                // while there are four channels.
                return (channel) switch {
                    0 => Mib.DspSection.AnalogOupOutputSelectSection.Output1.OID,
                    1 => Mib.DspSection.AnalogOupOutputSelectSection.Output2.OID,
                    2 => Mib.DspSection.AnalogOupOutputSelectSection.Output3.OID,
                    3 => Mib.DspSection.AnalogOupOutputSelectSection.Output4.OID,
                    _ =>  default
                };
            }
        }

        /// <summary>
        /// Same mapping as GetAnalogSelectOid, for the Dante output selectors.
        /// </summary>
        public string GetDanteSelectOid(int channel) {
            if (channel < 0 || channel >= Channels.Count()) {
                throw new ArgumentException("GetDanteSelectOid: Channel must be greater than 0 and less than the number of available channels.");
            } else {
                return (channel) switch {
                    0 => Mib.DspSection.DanteOupOutputSelectSection.Output1.OID,
                    1 => Mib.DspSection.DanteOupOutputSelectSection.Output2.OID,
                    2 => Mib.DspSection.DanteOupOutputSelectSection.Output3.OID,
                    3 => Mib.DspSection.DanteOupOutputSelectSection.Output4.OID,
                    _ =>  default
                };
            }
        }

        /// <summary>
        /// Returns the Oid for the BGM Duck Level Slider.
        /// </summary>
        public string GetGeneralBgmDuckOid() {

            // Device-wide, not per channel. Every output channel's BgmDuckLevel methods write this
            // one property.
            return Mib.PagingSection.GeneralSection.BgmDuck.OID;

        }

        /// <summary>
        /// Valid indexes are 0–7, matching the eight SensorReadings entries; anything else throws
        /// before any device call. The read is converted straight to double.
        /// </summary>
        public async Task<double> GetRemoteLevelAsync(int sensorIndex) {
            if (sensorIndex is < 0 or >= 8) {
                throw new System.ArgumentOutOfRangeException(nameof(sensorIndex));
            }
            var temp = await Mib.AmbientSection.GeneralSection.SensorReadings[sensorIndex].GetAsync();
            return (double)temp;
        }

        /// <summary>
        /// Writes the same IdentifySelf property as SetLocateEnabledAsync (true becomes 1, false
        /// 0), but leaves the cached LocateEnabled unchanged.
        /// </summary>
        public Task IdentifyAsync(bool flashLeds) {
            return Mib.ControlSection.GeneralSection.IdentifySelf.SetAsync(Convert.ToInt32(flashLeds));
        }

        /// <summary>
        /// Casts the raw integer from OverallSystemFaults straight to the Faults enum, so the
        /// enum's values must line up with the device's fault bits.
        /// </summary>
        public async Task<Faults> GetFaultsAsync() {
            var faults = await Mib.StatusSection.OverallSystemFaults.GetAsync().ConfigureAwait(false);
            return (Faults)(int)faults;
        }

        /// <summary>
        /// Writes 1 to ClearFaults and completes when the write does.
        /// </summary>
        public Task ClearFaultsAsync() {
            return Mib.ControlSection.GeneralSection.ClearFaults.SetAsync(1);
        }

        /// <summary>
        /// Same as ResetAsync, including clearing the held-over IP.
        /// </summary>
        public async Task ResetWarmAsync() {
            await this.ResetAsync();
        }

        /// <summary>
        /// Writes 2 to ResetFrame where ResetAsync writes 1, and clears the held-over IP in the
        /// same way.
        /// </summary>
        public async Task ResetHardAsync() {
            await Mib.ControlSection.GeneralSection.ResetFrame.SetAsync(2).ConfigureAwait(false);
            _cachedIpUntilReset = null;
        }


        /// <summary>
        /// Instructs the device to save changes in non-volatile memory, and optionally restart.
        /// </summary>
        /// <param name="restartAfter"> - whether to restart the AMP after saving changes to memory.</param>
        public async Task<bool> MakePermanentAsync(bool restartAfter) {
            // Waits half a second before issuing the save command.
            await Task.Delay(TimeSpan.FromMilliseconds(500)).ConfigureAwait(false);
            await Mib.ControlSection.GeneralSection.MakePermanent.SetAsync(1).ConfigureAwait(false);
            // Polls every 500 ms for at most 5 seconds, so about ten reads, until MakePermanent
            // reads back 0.
            var ct = new CancellationTokenSource(5000);
            while (!ct.IsCancellationRequested) {
                // If the 5-second token expires while this delay is pending, Task.Delay throws
                // TaskCanceledException to the caller. If it expires during the read instead, the
                // loop just ends and the method carries on as if the save had finished.
                await Task.Delay(TimeSpan.FromMilliseconds(500), ct.Token).ConfigureAwait(false);
                Integer32? status = await Mib.ControlSection.GeneralSection.MakePermanent.GetAsync().ConfigureAwait(false);
                // A read of 0 marks the save as finished. Cancelling the token ends the loop at
                // the next check.
                if ((int)status == 0) {
                    ct.Cancel();
                }
            }

            // The optional restart is a warm reset with two-second pauses on each side, so this
            // path takes at least four extra seconds.
            if (restartAfter) {
                await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
                await this.ResetWarmAsync().ConfigureAwait(false);
                await Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            }

            // Every path that gets here returns true. Write failures and the cancelled delay come
            // out as exceptions instead.
            return true;
        }
        #endregion
        
        #region Base Class --> Clean Up

        /// <summary>
        /// Pairs the i-th Dante module with the i-th DanteMacs entry, so the Mib must have at least
        /// as many MAC entries as there are modules. Each read is awaited in turn.
        /// </summary>
        protected override async Task GetDanteMacsAsync() {
            var tmpList = DanteModules.ToList();
            for (var i = 0; i < tmpList.Count; i++) {
                var module = tmpList[i];
                var macProperty = Mib.ControlSection.NetworkSection.DanteMacs[i];
                module.Mac = (string)await macProperty.GetAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Reads the device, then assigns through the GroupNumber property, which stores the value
        /// in the Mib property's Value.
        /// </summary>
        public override async Task<byte> GetGroupNumberAsync() {
            Integer32? groupNumber = await Mib.ControlSection.GeneralSection.GroupNumber.GetAsync().ConfigureAwait(false);
            return GroupNumber = (byte)(int)groupNumber;
        }

        /// <summary>
        /// Writes the device first, then updates the same cached Value through the GroupNumber
        /// setter.
        /// </summary>
        public override async Task SetGroupNumberAsync(byte groupNumber) {
            await Mib.ControlSection.GeneralSection.GroupNumber.SetAsync(groupNumber).ConfigureAwait(false);
            GroupNumber = groupNumber;
        }

        /// <summary>
        /// Same flow as GetGroupNumberAsync. The read value passes through a byte cast before it is
        /// widened back to ushort.
        /// </summary>
        public override async Task<ushort> GetFrameNumberAsync() {
            Integer32? frameNumber = await Mib.ControlSection.GeneralSection.FrameNumber.GetAsync().ConfigureAwait(false);
            return FrameNumber = (byte)(int)frameNumber;
        }

        /// <summary>
        /// Writes the device first, then updates the cached Value through the FrameNumber setter.
        /// </summary>
        public override async Task SetFrameNumberAsync(ushort frameNumber) {
            await Mib.ControlSection.GeneralSection.FrameNumber.SetAsync(frameNumber).ConfigureAwait(false);
            FrameNumber = frameNumber;
        }

        /// <summary>
        /// The two lists are paired by index, and selector numbers are 1-based into PageMixes. For
        /// example, selectorNumbers [2] with selectorValues [5] writes 5 to PageMixes[1]. A
        /// selectorValues list shorter than selectorNumbers throws ArgumentOutOfRangeException when
        /// it runs out, after the earlier writes have gone through.
        /// </summary>
        public async Task SetRouteSelectorAsync(List<int> selectorNumbers , List<int> selectorValues) {
            for (var i = 0; i < selectorNumbers.Count; i++) {
                await this.Mib.DspSection.InputSelectSection.OutputsSection.PageMixes[selectorNumbers[i]-1].SetAsync(selectorValues[i]).ConfigureAwait(false);
            }
        }

        #endregion

        #region Logic Input Events

        /// <summary>
        /// Adding a handler also asks the device at the current IP to send button-activity reports.
        /// Removing a handler sends nothing.
        /// </summary>
        public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged {
            add {
                _logicInputStateChanged += value;
                var subscribeRequest = new SubscribeToReports { ReportsToSubscribeTo = Reports.ButtonActivity };
                // The send is started but not awaited. A new subscription request goes out for
                // each handler added, including every handler forwarded from an input channel.
                subscribeRequest.SendAsync(IP.ToString());
            }
            remove {
                _logicInputStateChanged -= value;
            }
        }

        /// <summary>
        /// Called by the service talker for every message it receives from any device. It updates
        /// input state and raises LogicInputStateChanged for this device's button reports.
        /// </summary>
        private void ServiceTalker_MessageReceived(string ip, ResponseMessage message) {
            // Filters by string comparison with this device's current IP, so during a held-over IP
            // change it matches the old address. Only object 16896 with message 1 is handled.
            if (ip == IP.ToString() && message.ObjectID == 16896 && message.MessageID == 1) {
                // Fields[0] carries the report length and Fields[1] the report type. Only type 8
                // is handled below.
                byte length = message.Fields[0];
                byte reportType = message.Fields[1];
                if (reportType == 8) {
                    // The report needs at least four bytes before Fields[2] and Fields[3] are
                    // read. A shorter one is logged as a warning and dropped.
                    if (length < 4) {
                        Trace.TraceWarning("Button activity report from " + ip + " was too short");
                        return;
                    }

                    // The input counts as pressed only when Fields[2] equals 80. Any other value
                    // means released.
                    bool pressed = message.Fields[2] == 80;
                    byte inputNum = message.Fields[3];
                    // Numbers 1–8 can match here, because supervised inputs are also logic inputs.
                    // Aux inputs never match.
                    var input = Inputs.OfType<ILogicInputChannel>().FirstOrDefault(i => i.InputNumber == inputNum);
                    if (input != null) {
                        input.State = pressed;
                    }

                    // The event is raised even when no input matched. It runs on a separate task,
                    // so handlers do not run on the talker's calling thread. Forget marks that
                    // task as deliberately not awaited.
                    Task.Factory.StartNew(() => {
                        _logicInputStateChanged?.Invoke(this, new LogicInputStateChangedEventArgs(inputNum, pressed));
                    }).Forget();
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Only the disposing path detaches from the talker singleton. The flag is set on both
        /// paths, so nothing runs twice.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (_disposed) {
                return;
            }

            if (disposing) {
                GarriNorServiceTalker.Instance.MessageReceived -= ServiceTalker_MessageReceived;
            }

            _disposed = true;
        }

        /// <summary>
        /// Passes false, so the finalizer does not touch the singleton talker.
        /// </summary>
        ~Zop1544() {
            Dispose(false);
        }

        #endregion

        #region Logic Inputs

        #region Generic Logic Input Channel
        /// <summary>
        /// Plain logic input. The supervised channel subclass reuses its Owner, numbering and event
        /// forwarding.
        /// </summary>
        private class Zop1544LogicInputChannel(Zop1544 owner, int inputNumber) : ILogicInputChannel {
            protected readonly Zop1544 Owner = owner;
            public int InputNumber { get; } = inputNumber;

            /// <summary>
            /// Subscribing here subscribes the handler on the owner device. It therefore receives
            /// reports for every logic input of the device, not only this one, and also triggers
            /// the owner's subscription request.
            /// </summary>
            public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
            {
                add
                {
                    Owner.LogicInputStateChanged += value;
                }
                remove
                {
                    Owner.LogicInputStateChanged -= value;
                }
            }

            /// <summary>
            /// Set by the owner's message handler when a button report arrives, and by the
            /// supervised override below. The base GetLogicInputStateAsync does not set it.
            /// </summary>
            public bool State { get; set; }

            /// <summary>
            /// Reads LogicInputStatuses at InputNumber − 1, so input 1 uses index 0. Only a status
            /// of 2 counts as active.
            /// </summary>
            public virtual async Task<bool> GetLogicInputStateAsync() {
                Integer32? state = await this.Owner.Mib.StatusSection.LogicInputStatuses[InputNumber - 1].GetAsync().ConfigureAwait(false);
                return (int)state == 2;
            }

        }

        #endregion

        #region SupervisedLogicInput
        /// <summary>
        /// Handles inputs 5–8. These also take part in every lookup for ILogicInputChannel.
        /// </summary>
        private sealed class Zop1544SupervisedLogicInputChannel(Zop1544 owner, int inputNumber) : Zop1544LogicInputChannel(owner, inputNumber), ISupervisedLogicInputChannel {
            public bool IsSupervised { get; set; }

            /// <summary>
            /// Input numbers 5–8 map to SupervisedInputs indexes 0–3; for example, input 6 uses
            /// index 1. A read of 1 means supervised, and the result is cached.
            /// </summary>
            public async Task<bool> GetIsSupervisedAsync() {
                Integer32? result = await Owner.Mib.ControlSection.SupervisedInputs[this.InputNumber - 5].GetAsync().ConfigureAwait(false);
                return (IsSupervised = ((int)result == 1));
            }

            /// <summary>
            /// Supervised status codes differ from plain inputs: 1 and 2 are fault conditions and
            /// throw. Any other code sets State, which becomes true only for 3.
            /// </summary>
            public override async Task<bool> GetLogicInputStateAsync() {
                var state = await this.Owner.Mib.StatusSection.LogicInputStatuses[InputNumber - 1].GetAsync().ConfigureAwait(false);
                switch ((int)state) {
                    case 1:
                        throw new Exception($"Logic Input {InputNumber} Shorted");
                    case 2:
                        throw new Exception($"Logic Input {InputNumber} Open");
                    default:
                        return this.State = (int)state == 3;
                }
            }

            /// <summary>
            /// Writes 1 or 0 at the same index mapping as GetIsSupervisedAsync, and caches the flag
            /// only after the write succeeds.
            /// </summary>
            public async Task SetIsSupervisedAsync(bool isSupervised) {
                await Owner.Mib.ControlSection.SupervisedInputs[InputNumber - 5].SetAsync((isSupervised ? 1 : 0))
                    .ConfigureAwait(false);
                IsSupervised = isSupervised;
            }
        }

        #endregion

        #region Aux Input
        /// <summary>
        /// Aux input numbered 1–4. Its gain lives in InputConditioningSection at InputNumber − 1.
        /// </summary>
        private sealed class Zop1544AuxInputChannel(Zop1544 owner, int inputNumber) : IAuxInputChannel
        {
            private Zop1544 Owner { get; } = owner;

            public int InputNumber { get; } = inputNumber;

            public double AuxLevel { get; private set; }

            /// <summary>
            /// The device receives the level truncated to int, while AuxLevel keeps the value that
            /// was passed in. For example, 3.7 writes 3 but caches 3.7.
            /// </summary>
            public async Task SetAuxLevelAsync(double level) {
                await this.Owner.Mib.DspSection.InputConditioningSection[this.InputNumber - 1].Gain.SetAsync((int)level)
                    .ConfigureAwait(false);
                AuxLevel = level;
            }

            /// <summary>
            /// Returns the whole-number gain read from the device and also caches it in AuxLevel.
            /// </summary>
            public async Task<double> GetAuxLevelAsync() {
                var value = await this.Owner.Mib.DspSection.InputConditioningSection[this.InputNumber - 1].Gain.GetAsync()
                    .ConfigureAwait(false);
                return (AuxLevel = (int)value);
            }
        }
        #endregion

        #endregion

        #region OutputChannel

        /// <summary>
        /// One of the four outputs. ChannelNumber is 1-based, and every per-channel Mib table is
        /// indexed with ChannelNumber − 1.
        /// </summary>
        private sealed class Zop1544OutputChannel : IZop1544OutputChannel {
            /// <summary>
            /// Filled on the first read of EQBands, which adds eleven bands.
            /// </summary>
            private readonly List<IEQCurveBand> _eqBands = new List<IEQCurveBand>();

            internal Zop1544OutputChannel(Zop1544 owner, int channelNumber,  string name) {
                Owner = owner;
                DanteChannelName = name;
                ChannelNumber = channelNumber;
            }

            private Zop1544 Owner { get; }


            public string DanteChannelName { get; }

            public int ChannelNumber { get; }

            #region ILevelableChannel

            /// <summary>
            /// Cached by GetChannelLevelAsync and SetChannelLevelAsync. Assigning it directly sends
            /// nothing.
            /// </summary>
            public double ChannelLevel {
                get;
                set;
            }

            /// <summary>
            /// Channel level is the DSP BaseGain, the same property GetOverallLevelAsync reads
            /// without caching.
            /// </summary>
            public async Task<double> GetChannelLevelAsync() {
                Integer32? value = await this.Owner.Mib.DspSection.DspChannels[this.ChannelNumber - 1].BaseGain.GetAsync()
                    .ConfigureAwait(false);
                return (ChannelLevel = (int)value);
            }

            /// <summary>
            /// The device receives the level truncated to int, while ChannelLevel keeps the value
            /// that was passed in.
            /// </summary>
            public async Task SetChannelLevelAsync(double level) {
                await this.Owner.Mib.DspSection.DspChannels[this.ChannelNumber - 1].BaseGain.SetAsync((int)level)
                    .ConfigureAwait(false);
                ChannelLevel = level;
            }

            #endregion

            #region IMonitorableChannel

            /// <summary>
            /// The monitor meter is shared by all channels, so a reading is returned only when the
            /// current selector points at this channel. Selector values 1–4, 5–8 and 9–12 share
            /// remainders modulo 4 with channels 1–4; for example, channel 2 with AmpOut selects 6,
            /// and 6 % 4 equals 2 % 4. Otherwise 0 is returned without reading the meter.
            /// </summary>
            public async Task<double> GetMonitorLevelAsync(MonitorPoint point) {
                var pointId = await Owner.Mib.DspSection.MonitorSection.MonitorSelector.GetAsync().ConfigureAwait(false);

                if (((int)pointId % 4) != (ChannelNumber % 4)) {
                    return 0;
                }
                var value = await Owner.Mib.DspSection.MonitorSection.MonitorMeter.GetAsync().ConfigureAwait(false);
                return (int)value;

            }

            /// <summary>
            /// Maps this channel and point to one shared selector value: AmpIn gives ChannelNumber,
            /// AmpOut adds 4, and ChannelOut adds 8. Channel 3 with ChannelOut therefore writes 11.
            /// Null writes 0, and any other enum value throws before writing.
            /// </summary>
            public async Task SetMonitorPointAsync(MonitorPoint? point) {
                if (point is null) {
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(0).ConfigureAwait(false);
                }
                else {
                    int pointId = ChannelNumber;
                    switch (point) {
                        case MonitorPoint.AmpIn:
                            break;
                        case MonitorPoint.AmpOut:
                            pointId += 4;
                            break;
                        case MonitorPoint.ChannelOut:
                            pointId += 8;
                            break;
                        default:
                            throw new InvalidOperationException("Invalid Monitor Point");
                    }

                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(pointId).ConfigureAwait(false);

                }
            }

            #endregion

            #region IPagingChannel
            public double PagingLevel {
                get;
                set;
            }

            /// <summary>
            /// The device receives the level truncated to int, while PagingLevel keeps the value
            /// that was passed in.
            /// </summary>
            public async Task SetPagingLevelAsync(double level) {
                await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].PageLevel.SetAsync((int)level)
                    .ConfigureAwait(false);
                PagingLevel = level;
            }

            /// <summary>
            /// Reads this channel's PageLevel and caches it in PagingLevel.
            /// </summary>
            public async Task<double> GetPagingLevelAsync() {
                var value = await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].PageLevel.GetAsync()
                    .ConfigureAwait(false);
                return (PagingLevel = (int)value);
            }

            #endregion

            #region IEmergencyChannel
            public double EmergencyLevel {
                get;
                set;
            }

            /// <summary>
            /// Emergency level is the AlarmLevel entry of the channel's paging table.
            /// </summary>
            public async Task<double> GetEmergencyLevelAsync() {
                var value = await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].AlarmLevel.GetAsync()
                    .ConfigureAwait(false);
                return (EmergencyLevel = (int)value);
            }

            /// <summary>
            /// Unlike the paging setter, the cache is truncated too. For example, 4.9 is stored as
            /// 4 on both the device and EmergencyLevel.
            /// </summary>
            public async Task SetEmergencyLevelAsync(double level) {
                await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].AlarmLevel.SetAsync((int)level)
                    .ConfigureAwait(false);
                EmergencyLevel = (int)level;
            }
            #endregion

            #region IDelayableChannel 
            /// <summary>
            /// Cached delay in milliseconds, as passed to SetDelayAsync or derived by
            /// GetDelayMsAsync.
            /// </summary>
            public int DelayMs { get; set; }

            /// <summary>
            /// Converts milliseconds to device units by multiplying by 48, except that 0 is sent as
            /// 1. For example, 10 ms writes 480 and 0 ms writes 1.
            /// </summary>
            public async Task SetDelayAsync(int delayMs) {
                var translated = (delayMs == 0) ? 1 : (delayMs * 48);
                await this.Owner.Mib.DspSection.DspChannels[this.ChannelNumber - 1].Delay.SetAsync(translated).ConfigureAwait(false);
                DelayMs = delayMs;
            }


            /// <summary>
            /// Inverse of SetDelayAsync using integer division: a raw value of 0 or 1 reads as 0
            /// ms, 480 as 10 ms and 100 as 2 ms.
            /// </summary>
            public async Task<int> GetDelayMsAsync() {
                var translated = await this.Owner.Mib.DspSection.DspChannels[this.ChannelNumber - 1].Delay.GetAsync().ConfigureAwait(false);
                return (DelayMs = ((int)translated <= 1) ? 0 : (int)translated / 48);
            }

            #endregion

            #region IAmbientChannel
            /// <summary>
            /// The ambient properties below are caches filled by their Get and Set methods.
            /// Assigning them directly writes nothing to the device.
            /// </summary>
            public bool CalibrateEnabled {
                get;
                set;
            }

            public AmbientMode ProcessingMode {
                get;
                set;
            }
            public List<IAmbientSensorDescriptor> NoiseSensorDescriptors {
                get;
                set;
            }
            public uint SlaveZoneID {
                get;
                set;
            }
            public double ScalingConstant {
                get;
                set;
            }
            public byte CalibrationConstant {
                get;
                set;
            }
            public ushort AttackSeconds {
                get;
                set;
            }
            public ushort ReleaseSeconds {
                get;
                set;
            }
            public byte SensorThreshold {
                get;
                set;
            }
            public double LimitGainRange {
                get;
                set;
            }

            /// <summary>
            /// Reads AttackTime and narrows it to ushort through int.
            /// </summary>
            public async Task<ushort> GetAttackSecondsAsync() {
                var seconds = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AttackTime.GetAsync()
                    .ConfigureAwait(false);
                return (AttackSeconds = (ushort)(int)seconds);
            }

            /// <summary>
            /// True only while the analysis mode is Calibration. GetProcessingModeAsync reports
            /// that same mode as Automatic.
            /// </summary>
            public async Task<bool> GetCalibrateEnabledAsync() {
                var mode = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.GetAsync()
                    .ConfigureAwait(false);
                return CalibrateEnabled = ((AmbientProcessingMode)(int)mode == AmbientProcessingMode.Calibration);

            }

            public async Task<byte> GetCalibrationConstantAsync() {
                var constant = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant.GetAsync()
                    .ConfigureAwait(false);
                return CalibrationConstant = (byte)(int)constant;
            }

            /// <summary>
            /// Returns the combined remote reading as a whole number and does not cache it.
            /// </summary>
            public async Task<double> GetCombinedRemoteLevelAsync() {
                var levels = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CombinedRemoteReading.GetAsync()
                    .ConfigureAwait(false);
                return (int)levels;
            }

            /// <summary>
            /// Returns FilteredGain converted to double and does not cache it. The polling result
            /// rounds the same property.
            /// </summary>
            public async Task<double> GetCurrentGainAsync() {
                var gain = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].FilteredGain.GetAsync()
                    .ConfigureAwait(false);
                return (double)gain;
            }

            /// <summary>
            /// Reads MaxGain as a double and caches it in LimitGainRange.
            /// </summary>
            public async Task<double> GetLimitGainRangeAsync() {
                var gainRange =
                    await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain.GetAsync().ConfigureAwait(false);
                return LimitGainRange = (double)gainRange;
            }

            /// <summary>
            /// Builds one local sensor descriptor whose SensorId is this channel's number, without
            /// reading the device. The list is also stored in NoiseSensorDescriptors.
            /// </summary>
            public Task<List<IAmbientSensorDescriptor>> GetNoiseSensorDeviceDescriptorAsync() {
                List<IAmbientSensorDescriptor> sensors =
                    new List<IAmbientSensorDescriptor>() {new LocalAmbientSensor() {SensorId = (byte)ChannelNumber}};
                NoiseSensorDescriptors = sensors;
                return Task.FromResult(sensors);
            }

            public Task SetNoiseSensorDeviceDescriptorAsync(List<IAmbientSensorDescriptor> sensors) {
                return Task.CompletedTask;
            }

            /// <summary>
            /// Same BaseGain read as GetChannelLevelAsync, but the result is not cached.
            /// </summary>
            public async Task<double> GetOverallLevelAsync() {
                var level = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].BaseGain.GetAsync()
                    .ConfigureAwait(false);
                return (int)level;
            }

            /// <summary>
            /// Polls seven properties of this channel through SnmpMib.StartPolling, collapses
            /// bursts of change notifications, and passes one AmbientResult per burst to callback.
            /// It also points the shared monitor selector at this channel's AmpIn point.
            /// </summary>
            public SemaphoreSlim StartAmbientPolling(Action<AmbientResult> callback) {
                Zop1544Mib.AmbientMib.AmbientChannel ambientChannel = Owner.Mib.AmbientSection.Channels[ChannelNumber - 1];
                Zop1544Mib.DspMib.DspChannelMib dspChannel = Owner.Mib.DspSection.DspChannels[ChannelNumber - 1];
                var filteredGain = ambientChannel.FilteredGain;
                var combinedRemoteReading = ambientChannel.CombinedRemoteReading;
                var calibrationConstant = ambientChannel.CalibrationConstant;
                var ambientAnalysisMode = ambientChannel.AmbientAnalysisMode;
                var programMeter = dspChannel.ProgramMeter;
                var baseGain = dspChannel.BaseGain;
                var channelLevel = dspChannel.OutputMeter;
                
                // All seven properties are polled together. The result below reads their last
                // polled Value, not fresh device reads.
                var sensors = new List<ISnmpProperty> { filteredGain, combinedRemoteReading, baseGain, programMeter , calibrationConstant, ambientAnalysisMode, channelLevel};
                // Non-null while a collection window is open. It is shared by every onChange call
                // through the closure.
                SemaphoreSlim meterDebouncer = null;
                var onChange = new Action<IEnumerable<ISnmpProperty>, Exception>((_, exception) => {
                    // A change that arrives while a window is open is dropped. The values reported
                    // when the window closes are whatever the polled properties hold by then.
                    if (meterDebouncer != null) {
                    } else {
                        // Nothing releases this semaphore, so WaitAsync(250) always runs out its
                        // 250 ms timeout. The semaphore only marks that a window is open.
                        meterDebouncer = new SemaphoreSlim(0);
                        Task.Factory.StartNew(async () => {

                            var debouncer = meterDebouncer;
                            await debouncer.WaitAsync(250).ConfigureAwait(false);
                            // Clearing the field here lets the next change notification open a new
                            // window.
                            meterDebouncer = null;

                            // Only the exception passed with the change that opened the window is
                            // checked. If that change carried one, no result is sent for the
                            // window.
                            if (exception == null) {
                                AmbientResult result = new AmbientResult(Owner.IP?.ToString(), ChannelNumber);
                                result.SensorLevel = (int)combinedRemoteReading.Value;
                                // Meter readings go through int and double before rounding, so
                                // only whole numbers reach the result.
                                result.ProgramLevel = (int)(Math.Round((double)(int)programMeter.Value));
                                result.AmbientLevel = (int)(Math.Round((double)filteredGain.Value));
                                result.ChannelLevel = (int)(Math.Round((double)(int)channelLevel.Value));
                                result.FeedbackConstant = (int)(Math.Round((double)calibrationConstant.Value));
                                // The raw mode integer is cast directly to the Dna7800 enum, so
                                // its values must match the device's mode codes.
                                result.AmbientProcessingMode =
                                    (Dna7800.AmbientProcessingMode)((int)ambientAnalysisMode.Value);

                                callback(result);
                            }
                        }).Forget();
                    }

                });

                // The semaphore returned here is both handed to the caller and released by the
                // background task below after five minutes.
                var cts = SnmpMib.StartPolling(Owner.IP, sensors, onChange, Owner, 250);
                _ = Task.Run(async () => {
                    // ChannelNumber on its own is the AmpIn selector value in
                    // SetMonitorPointAsync's mapping. Because the selector is shared, this moves
                    // the monitor away from any other channel that was selected.
                    await Owner.Mib.DspSection.MonitorSection.MonitorSelector.SetAsync(ChannelNumber).ConfigureAwait(false);
                    await Task.Delay(TimeSpan.FromMinutes(5)).ConfigureAwait(false);
                    cts.Release();
                });
                return cts;
            }



            /// <summary>
            /// Calibration is reported as Automatic, and every mode other than Fixed, Auto and
            /// Calibration as Slaved. Unlike GetSlaveZoneIDAsync, this does not update
            /// ProcessingMode.
            /// </summary>
            public async Task<AmbientMode> GetProcessingModeAsync() {
                var mode = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.GetAsync()
                    .ConfigureAwait(false);
                return (AmbientProcessingMode)(int)mode switch {
                    AmbientProcessingMode.Fixed => AmbientMode.Fixed,
                    AmbientProcessingMode.Auto => AmbientMode.Automatic,
                    AmbientProcessingMode.Calibration => AmbientMode.Automatic,
                    _ => AmbientMode.Slaved,
                };
            }

            public async Task<double> GetProgramLevelAsync() {
                var level = await Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProgramMeter.GetAsync()
                    .ConfigureAwait(false);
                return (int)level;
            }

            /// <summary>
            /// Reads ReleaseTime and narrows it to ushort through int.
            /// </summary>
            public async Task<ushort> GetReleaseSecondsAsync() {
                var seconds = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ReleaseTime.GetAsync()
                    .ConfigureAwait(false);
                return ReleaseSeconds = (ushort)(int)seconds;
            }

            /// <summary>
            /// Reads the scaling constant and caches it as a double. SetScalingConstantAsync writes
            /// only its integer part.
            /// </summary>
            public async Task<double> GetScalingConstantAsync() {
                var constant = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ScalingConstant.GetAsync()
                    .ConfigureAwait(false);
                return ScalingConstant = (double)constant;
            }

            /// <summary>
            /// Reads RemoteThreshold and narrows it to byte through int.
            /// </summary>
            public async Task<byte> GetSensorThresholdAsync() {
                var threshold = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].RemoteThreshold.GetAsync()
                    .ConfigureAwait(false);
                return SensorThreshold = (byte)(int)threshold;
            }

            /// <summary>
            /// Reads the analysis mode and refreshes both SlaveZoneID and ProcessingMode from it.
            /// Auto, Calibration and Fixed give zone 0, and SlaveCh1–SlaveCh4 give zones 1–4.
            /// </summary>
            public async Task<uint> GetSlaveZoneIDAsync() {
                var mode = await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode.GetAsync()
                    .ConfigureAwait(false);
                switch ((AmbientProcessingMode)(int)mode) {
                    case AmbientProcessingMode.Auto:
                    case AmbientProcessingMode.Calibration:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Automatic;
                        break;
                    case AmbientProcessingMode.Fixed:
                        SlaveZoneID = 0;
                        ProcessingMode = AmbientMode.Fixed;
                        break;
                    case AmbientProcessingMode.SlaveCh1:
                        SlaveZoneID = 1;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh2:
                        SlaveZoneID = 2;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh3:
                        SlaveZoneID = 3;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    case AmbientProcessingMode.SlaveCh4:
                        SlaveZoneID = 4;
                        ProcessingMode = AmbientMode.Slaved;
                        break;
                    // An unrecognised mode returns 0 and leaves both caches as they were.
                    default:
                        return 0;
                }

                return SlaveZoneID;
            }

            public async Task SetAttackSecondsAsync(ushort attackSeconds) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AttackTime.SetAsync(attackSeconds)
                    .ConfigureAwait(false);
                AttackSeconds = attackSeconds;
            }

            /// <summary>
            /// Enabling switches the analysis mode to Calibration.
            /// </summary>
            public async Task SetCalibrateEnabledAsync(bool enable) {
                if (enable) {
                    await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                        .SetAsync((int)AmbientProcessingMode.Calibration).ConfigureAwait(false);
                }
                else {
                    // Disabling restores the cached ProcessingMode, so that cache must hold the
                    // intended mode. Calling GetSlaveZoneIDAsync or SetProcessingModeAsync earlier
                    // fills it; otherwise it holds the enum's default value.
                    await SetProcessingModeAsync(ProcessingMode).ConfigureAwait(false);
                }

                CalibrateEnabled = enable;
            }

            /// <summary>
            /// Writes the calibration constant and caches it after the write succeeds.
            /// </summary>
            public async Task SetCalibrationConstantAsync(byte calibrationConstant) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].CalibrationConstant
                    .SetAsync(calibrationConstant).ConfigureAwait(false);
                CalibrationConstant = calibrationConstant;
            }

            /// <summary>
            /// Writes MaxGain as a double and caches it after the write succeeds.
            /// </summary>
            public async Task SetLimitGainRangeAsync(double limitGainRange) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].MaxGain.SetAsync(limitGainRange)
                    .ConfigureAwait(false);
                LimitGainRange = limitGainRange;
            }

            /// <summary>
            /// Fixed and Automatic map directly to device modes. Any other value takes the default
            /// branch, which picks a slave mode from the cached SlaveZoneID.
            /// </summary>
            public async Task SetProcessingModeAsync(AmbientMode mode) {
                switch (mode) {
                    case AmbientMode.Fixed:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.Fixed).ConfigureAwait(false);
                        ProcessingMode = mode;
                        break;
                    case AmbientMode.Automatic:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.Auto).ConfigureAwait(false);
                        ProcessingMode = mode;
                        break;
                    // SlaveZoneID values 1–4 choose SlaveCh1–SlaveCh4. Values above 4 write
                    // nothing and leave ProcessingMode unchanged.
                    default:
                        switch (SlaveZoneID) {
                            case 1:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((int)AmbientProcessingMode.SlaveCh1).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            case 2:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((int)AmbientProcessingMode.SlaveCh2).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            case 3:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((int)AmbientProcessingMode.SlaveCh3).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            case 4:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((int)AmbientProcessingMode.SlaveCh4).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                            // Zone 0 writes Auto to the device while ProcessingMode records the
                            // requested mode.
                            case 0:
                                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                                    .SetAsync((int)AmbientProcessingMode.Auto).ConfigureAwait(false);
                                ProcessingMode = mode;
                                break;
                        }

                        break;
                }
            }

            /// <summary>
            /// Writes ReleaseTime and caches the value after the write succeeds.
            /// </summary>
            public async Task SetReleaseSecondsAsync(ushort releaseSeconds) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ReleaseTime.SetAsync(releaseSeconds)
                    .ConfigureAwait(false);
                ReleaseSeconds = releaseSeconds;
            }

            /// <summary>
            /// Only the integer part reaches the device, while the cache keeps the full value. For
            /// example, 2.5 writes 2 and caches 2.5.
            /// </summary>
            public async Task SetScalingConstantAsync(double scalingConstant) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].ScalingConstant.SetAsync((int)scalingConstant)
                    .ConfigureAwait(false);
                ScalingConstant = scalingConstant;
            }

            /// <summary>
            /// Writes RemoteThreshold and caches the value after the write succeeds.
            /// </summary>
            public async Task SetSensorThresholdAsync(byte sensorThreshold) {
                await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].RemoteThreshold.SetAsync(sensorThreshold)
                    .ConfigureAwait(false);
                SensorThreshold = sensorThreshold;
            }

            /// <summary>
            /// Zone 0 switches the channel to Automatic. Zones 1–4 select the matching slave mode
            /// and record Slaved. Any other value is ignored without a device write.
            /// </summary>
            public async Task SetSlaveZoneIDAsync(uint slaveZoneId) {
                switch (slaveZoneId) {
                    case 0:
                        await SetProcessingModeAsync(AmbientMode.Automatic).ConfigureAwait(false);
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 1:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.SlaveCh1).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 2:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.SlaveCh2).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 3:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.SlaveCh3).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                    case 4:
                        await Owner.Mib.AmbientSection.Channels[ChannelNumber - 1].AmbientAnalysisMode
                            .SetAsync((int)AmbientProcessingMode.SlaveCh4).ConfigureAwait(false);
                        ProcessingMode = AmbientMode.Slaved;
                        SlaveZoneID = slaveZoneId;
                        break;
                }
            }
            #endregion

            #region IDuckableBgmListenerChannel
            /// <summary>
            /// Delegates to the owner device, so all four channels share one cached background
            /// level.
            /// </summary>
            public double BgmLevel {
                get => Owner.BgmLevel;
                set => Owner.BgmLevel = value;
            }

            /// <summary>
            /// Reads this channel's own BgmLevel entry, but stores it in the owner's shared value,
            /// replacing whatever another channel cached there.
            /// </summary>
            public async Task<double> GetBgmLevelAsync() {
                var value = await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].BgmLevel.GetAsync()
                    .ConfigureAwait(false);
                BgmLevel = (int)value;
                return BgmLevel;
            }

            /// <summary>
            /// Writes the truncated level to this channel's entry, then stores the truncated value
            /// in the shared owner cache.
            /// </summary>
            public async Task SetBgmLevelAsync(double level) {

                await this.Owner.Mib.PagingSection.Channels[this.ChannelNumber - 1].BgmLevel.SetAsync((int)level)
                    .ConfigureAwait(false);
                BgmLevel = (int)level;
            }

            /// <summary>
            /// Cached per channel even though the underlying BgmDuck property is device-wide.
            /// </summary>
            public double BgmDuckLevel {
                get;
                set;
            }

            /// <summary>
            /// Writes the device-wide duck level, truncated to int. Only this channel's cache is
            /// updated, so the other channels keep their previous cached values.
            /// </summary>
            public async Task SetBgmDuckLevelAsync(double level) {
                await this.Owner.Mib.PagingSection.GeneralSection.BgmDuck.SetAsync((int)level).ConfigureAwait(false);
                BgmDuckLevel = (int)level;
            }

            /// <summary>
            /// Reads the device-wide duck level and caches it on this channel.
            /// </summary>
            public async Task<double> GetBgmDuckLevelAsync() {
                var value = await this.Owner.Mib.PagingSection.GeneralSection.BgmDuck.GetAsync()
                    .ConfigureAwait(false);
                return (BgmDuckLevel = (int)value);
            }

            #endregion

            #region IEqableChannel

            /// <summary>
            /// Eleven bands are built on the first read and reused afterwards: nine parametric
            /// filters followed by the high-pass and low-pass filters of this channel's processing
            /// section.
            /// </summary>
            public IEnumerable<IEQCurveBand> EQBands {
                get {
                    if (_eqBands.Count == 0) {
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter1));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter2));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter3));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter4));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter5));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter6));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter7));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter8));
                        _eqBands.Add(new SnmpParametricEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.ParametricFilter9));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.HighPassFilter, FilterTypes.HighPass));
                        _eqBands.Add(new SnmpPassEQBand(Owner.Mib.DspSection.DspChannels[ChannelNumber - 1].ProcessingSection.LowPassFilter, FilterTypes.LowPass));
                    }
                    return _eqBands;
                }
            }
            /// <summary>
            /// Saves the bands one after another in list order. An exception stops the loop, and
            /// bands after the failing one are not saved.
            /// </summary>
            public async Task SaveEQAsync() {
                foreach (var eqCurveBand in EQBands) {
                    await eqCurveBand.SaveAsync().ConfigureAwait(false);
                }
            }

            /// <summary>
            /// Loads the bands in the same order as SaveEQAsync and also stops at the first
            /// exception.
            /// </summary>
            public async Task LoadEQAsync() {
                foreach (var eqCurveBand in EQBands) {
                    await eqCurveBand.LoadAsync().ConfigureAwait(false);
                }
            }

            #endregion

            #region Unimplemented

            double IEQChannel.EqGain { get; set; }

            #endregion
        }

        #endregion
    }
}
