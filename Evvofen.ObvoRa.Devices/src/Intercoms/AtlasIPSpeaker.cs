/*
 * Controls one networked audio node by sending Garrinor request objects to its IP address and
 * keeping what succeeds in properties. Most network calls run a blocking Send inside Task.Run,
 * treat a null reply as a timeout and treat a nonzero status as a rejection. The five audio levels
 * share one numeric level table on the node. The public Set/Get pairs go through SetLevelAsync and
 * GetLevelAsync and update their property only after the request succeeds, while GetLevels
 * refreshes all of them in one request. IP must be set before any of these calls, because each one
 * formats it as the destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AudioController;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.Intercoms
{
    /// <summary>
    /// The speaker is its own only output and its own only input: the indexers and enumerables
    /// below return this instance whatever channel or input number is asked for.
    /// </summary>
    public class AtlasIPSpeaker
        : IednetDevice
        , IMulticastDevice
        , IHasAudioOutputs<AtlasIPSpeaker>
        , IInputDevice<AtlasIPSpeaker>
        , IPagingChannel
        , IBgmListenerChannel
        , IToneChannel
        , IEmergencyChannel
        , IMicInputChannel
    {
        /// <summary>
        /// The option is fixed for the object's lifetime and also supplies SystemTypeID.
        /// </summary>
        public AtlasIPSpeaker(Option deviceOptions)
        {
            DeviceOptions = deviceOptions;
        }

        [System.ComponentModel.ReadOnly(true)]
        public override IPAddress IP { get; set; }

        [System.ComponentModel.ReadOnly(true)]
        public override IPAddress SubnetMask { get; set; }

        [System.ComponentModel.ReadOnly(true)]
        public override string Name { get; set; }

        [System.ComponentModel.ReadOnly(true)]
        public override string Location { get; set; }

        public Option DeviceOptions { get; }

        /// <summary>
        /// Reinterprets the Option's ushort value as a SystemTypes value, so SpeakerOnly yields
        /// whatever SystemTypes value has the number 2305.
        /// </summary>
        public override SystemTypes SystemTypeID => (SystemTypes)DeviceOptions;

        public override Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() => {
                // A null reply makes the result false here rather than throwing, unlike the other
                // requests in this class.
                var response = new Evvofen.Garrinor.Messages.Objects.NodeMonitor.RequestNetworkStatus().Send(IP.ToString(), this);

                if (response != null)
                {
                    ushort result = (ushort)response.SystemType;
                    // The reported type matches if it equals any Option value, not just
                    // DeviceOptions; for example, a node reporting 2306 passes for an object built
                    // as SpeakerOnly.
                    return Enum.GetValues(typeof(Option)).Cast<ushort>().Contains(result);
                }
                else return false;
            });
        }

        //
        // Node device facets
        //

        public int NodeID { get; set; }

        public Task SetNodeIDAsync(int nodeID)
        {
            return Task.Run(() => {
                // The ID is cast to ushort, so only 0 to 65535 survive the round trip; any
                // non-null reply counts as acceptance, and only then does NodeID change.
                var response = new SetDeviceID() { DeviceID = (ushort)nodeID }.Send(IP.ToString(), this);
                if (response != null)
                    NodeID = nodeID;
                else throw new TimeoutException();
            });
        }

        public Task<int> GetNodeIDAsync()
        {
            return Task.Run(() => {
                // Refreshes the cached NodeID from the device; if there is no reply it throws and
                // NodeID keeps its old value.
                var response = new GetDeviceID().Send(IP.ToString(), this);
                if (response != null)
                    NodeID = response.DeviceID;
                else throw new TimeoutException();

                return NodeID;
            });
        }

        public override Task SetIPAsync(IPAddress ip)
        {
            // Fills in the cached SubnetMask and Gateway and defers to the three-argument
            // overload, as the single-value mask and gateway setters below also do.
            return SetIPAsync(ip, SubnetMask, Gateway);
        }

        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return SetIPAsync(ip, subnetMask, Gateway);
        }

        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            return Task.CompletedTask;
        }

        public override Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return SetIPAsync(IP, subnetMask, Gateway);
        }

        public override Task<IPAddress> GetSubnetMaskAsync()
        {
            return Task.FromResult((IPAddress)null);
        }

        public override Task<string> GetLocationAsync()
        {
            return Task.FromResult(Location);
        }

        public override Task SetLocationAsync(string location)
        {
            // Name and location are held only in this object; no message is sent to the node.
            Location = location;
            return Task.CompletedTask;
        }

        public override Task<string> GetNameAsync()
        {
            return Task.FromResult(Name);
        }

        public override Task SetNameAsync(string name)
        {
            Name = name;
            return Task.CompletedTask;
        }

        public override Task SetGatewayAsync(IPAddress gateway)
        {
            return SetIPAsync(IP, SubnetMask, gateway);
        }

        public override Task<IPAddress> GetGatewayAsync()
        {
            return Task.FromResult(Gateway);
        }

        //
        // IMulticastDevice facets
        //
        public IPAddress MulticastGroupAddress { get; set; }

        public Task JoinGroupAsync(IPAddress multicastGroupAddress)
        {
            return Task.Run(() => {
                // The group address is sent as its dotted string; the cached MulticastGroupAddress
                // changes only when a reply exists and carries status 0.
                var response = new SetMulticastControlGroup()
                { MulticastControlGroup = multicastGroupAddress.ToString() }.Send(IP.ToString(), this);
                if (response == null) throw new TimeoutException("No reply");
                if (response.StatusCode != 0) throw new Exception("Request rejected");
                MulticastGroupAddress = multicastGroupAddress;
            });
        }

        public async Task LeaveGroupAsync()
        {
            await JoinGroupAsync(IPAddress.Parse("0.0.0.0")).ConfigureAwait(false);
            MulticastGroupAddress = null;
        }

        public Task<IPAddress> GetMulticastGroupAddressAsync()
        {
            return Task.Run(() => {
                var response = new GetMulticastControlGroup().Send(IP.ToString(), this);

                if (response == null) throw new TimeoutException("No reply");
                if (response.StatusCode != 0) throw new Exception("Request rejected");

                // IPAddress.Parse throws FormatException if the reply string is not a valid
                // address, and the cache is then left untouched.
                MulticastGroupAddress = IPAddress.Parse(response.MulticastControlGroup);

                return MulticastGroupAddress;
            });
        }

        /// <summary>
        /// Writes a single entry into the node's level table, keyed by receiver number; the (int)
        /// cast truncates toward zero, so -6.7 is sent as -6.
        /// </summary>
        private Task SetLevelAsync(int receiverNumber, double level)
        {
            return Task.Run(() => {
                var response = new SetDeviceAudioLevels() {
                    AudioLevels = { { receiverNumber, (int)level } }
                }.Send(IP.ToString(), this);
                if (response == null) throw new TimeoutException("No reply");
                if (response.StatusCode != 0) throw new Exception("Request rejected");
            });
        }

        private Task<double> GetLevelAsync(int receiverNumber)
        {
            return Task.Run<double>(() => {
                // Reads the whole level table in one request and picks out one key; a missing key
                // throws instead of returning a default.
                var response = new GetDeviceAudioLevels().Send(IP.ToString(), this);
                if (response == null) throw new TimeoutException("No reply");
                if (response.StatusCode != 0) throw new Exception("Request rejected");
                if (!response.AudioLevels.ContainsKey(receiverNumber)) throw new Exception("Level not found");

                return response.AudioLevels[receiverNumber];
            });
        }

        /// <summary>
        /// Receiver numbers used as keys in the node's audio level table; GetLevels repeats them as
        /// literals, so any change here must be made there too.
        /// </summary>
        private const int PagingLevelNumber = 3;
        private const int BgmLevelNumber = 1;
        private const int ToneLevelNumber = 2;
        private const int EmergencyLevelNumber = 4;
        private const int MicLevelNumber = 129;

        private DeviceVersion _version;

        public override DeviceVersion Version
        {
            get { return _version; }
            set
            {
                // A version whose Major parses as 0 is rotated so that part moves to the end:
                // Major 0, Minor 1, Patch 2, Build 3 becomes 1.2.3.0. Any other version, including
                // one with a non-numeric Major, is stored as given, and a null value throws when
                // Major is read.
                if (int.TryParse(value.Major, out int major)
                    && major == 0)
                {
                    _version = DeviceVersion.Parse(value.Minor + "." + value.Patch + "." + value.Build + "." + value.Major);
                }
                else
                    _version = value;
            }
        }

        AtlasIPSpeaker IHasOutputs<AtlasIPSpeaker>.this[int channelNumber] => this;

        /// <summary>
        /// Synchronous counterpart of the individual getters: one request refreshes every cached
        /// level, and any key the node leaves out keeps its property at the old value.
        /// </summary>
        public void GetLevels()
        {
            var response = new GetDeviceAudioLevels().Send(IP.ToString(), this);
            if (response == null)
                throw new TimeoutException("No reply");
            if (response.StatusCode != 0)
                throw new Exception("Request rejected");

            var dict = response.AudioLevels;

            if (dict.ContainsKey(3))
                PagingLevel = dict[3];
            if (dict.ContainsKey(2))
                ToneLevel = dict[2];
            if (dict.ContainsKey(1))
                BgmLevel = dict[1];
            if (dict.ContainsKey(4))
                EmergencyLevel = dict[4];
            if (dict.ContainsKey(129))
                MicLevel = dict[129];
        }


        public IEnumerable<AtlasIPSpeaker> Channels { get { yield return this; } }

        AtlasIPSpeaker IInputDevice<AtlasIPSpeaker>.this[int inputNumber] => this;

        IEnumerable<AtlasIPSpeaker> IInputDevice<AtlasIPSpeaker>.Inputs { get { yield return this; } }

        public double PagingLevel { get; set; }

        /// <summary>
        /// Each Set…LevelAsync writes to the node first and updates its property only after
        /// success, so a timeout or rejection leaves the last known value in place.
        /// </summary>
        public async Task SetPagingLevelAsync(double level)
        {
            await SetLevelAsync(PagingLevelNumber, level).ConfigureAwait(false);
            PagingLevel = level;
        }

        public async Task<double> GetPagingLevelAsync()
        {
            double level = await GetLevelAsync(PagingLevelNumber).ConfigureAwait(false);
            PagingLevel = level;
            return PagingLevel;
        }

        /// <summary>
        /// As an audio output channel the speaker has the single number 1, and its generic channel
        /// level is the paging level.
        /// </summary>
        int IOutputChannel.ChannelNumber => 1;

        Task IAudioOutputChannel.SetChannelLevelAsync(double level) => SetPagingLevelAsync(level);

        Task<double> IAudioOutputChannel.GetChannelLevelAsync() => GetPagingLevelAsync();

        double IAudioOutputChannel.ChannelLevel { get => PagingLevel; set => PagingLevel = value; }

        public double BgmLevel { get; set; }

        public async Task SetBgmLevelAsync(double level)
        {
            await SetLevelAsync(BgmLevelNumber, level).ConfigureAwait(false);
            BgmLevel = level;
        }

        public async Task<double> GetBgmLevelAsync()
        {
            double level = await GetLevelAsync(BgmLevelNumber).ConfigureAwait(false);
            BgmLevel = level;
            return BgmLevel;
        }

        public double ToneLevel { get; set; }

        public async Task SetToneLevelAsync(double level)
        {
            await SetLevelAsync(ToneLevelNumber, level).ConfigureAwait(false);
            ToneLevel = level;
        }

        public async Task<double> GetToneLevelAsync()
        {
            var level = await GetLevelAsync(ToneLevelNumber).ConfigureAwait(false);
            ToneLevel = level;
            return ToneLevel;
        }

        public double EmergencyLevel { get; set; }

        public async Task SetEmergencyLevelAsync(double level)
        {
            await SetLevelAsync(EmergencyLevelNumber, level).ConfigureAwait(false);
            EmergencyLevel = level;
        }

        public async Task<double> GetEmergencyLevelAsync()
        {
            var level = await GetLevelAsync(EmergencyLevelNumber).ConfigureAwait(false);
            EmergencyLevel = level;
            return EmergencyLevel;
        }

        /// <summary>
        /// As an input channel the speaker has the single number 1, and its microphone level lives
        /// in the same table as the outputs, under key 129.
        /// </summary>
        int IInputChannel.InputNumber => 1;

        public double MicLevel { get; set; }

        public async Task<double> GetMicLevelAsync()
        {
            var level = await GetLevelAsync(MicLevelNumber).ConfigureAwait(false);
            MicLevel = level;
            return MicLevel;
        }

        public async Task SetMicLevelAsync(double level)
        {
            await SetLevelAsync(MicLevelNumber, level).ConfigureAwait(false);
            MicLevel = level;
        }

        /// <summary>
        /// These values also serve as system type numbers through the cast in SystemTypeID, and
        /// VerifyDeviceTypeAsync accepts a node that reports any of them.
        /// </summary>
        public enum Option : ushort
        {
            Unspecified = 2304,
            SpeakerOnly = 2305,
            SpeakerMicrophone = 2306,
            SpeakerMicrophoneClock = 2307,
            ZoneControllers = 2308
        }
    }
}
