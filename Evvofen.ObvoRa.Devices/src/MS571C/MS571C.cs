/*
 * Models a CS571 mic station as an I24 device with one Cobranet audio module held as its only
 * subunit. Station settings are read and written through ObjectSet.DeviceManager, and each Get
 * method caches its result in a matching property. Audio routing goes through the module's first
 * receiver and its first two transmitters. Parse builds a station from a text status message, and
 * InitializeAsync reads the module MAC when none is known yet. DeliverMicPackage uploads a file to
 * the station over FTP.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.MS571C
{
    public class MS571C : I24MicStation<MS571CObjects>, IMonitorListenerChannel<CobranetAudioSource>, IAudioOutputChannel, IOutputChannel, IContainsSubunits<GenericCobranetDevice>, IDevice, IContainsSubunits, IScreenOrientable, IRequiresInitialization, IEmergencyMicStation, IMicStation, IControllerGroupMember, IKernelDevice, IUptimeTrackable
    {
        #region Fields
        /// <summary>
        /// Fields may be separated by any number of spaces, including none, so each greedy capture
        /// also takes trailing spaces, which Parse trims. Mic and Group take one to three digits
        /// and each MAC field exactly 17 characters. Model is captured but not used by Parse.
        /// </summary>
        private static readonly Regex MsgRegex = new Regex("Model:(?'model'.*) *Name:(?'name'.*) *Location:(?'location'.*) *Mic:(?'mic'\\d{1,3}) *Group:(?'group'\\d{1,3}) *MAC0:(?'maca'.{17}) *MAC1:(?'macb'.{17})");

        /// <summary>
        /// Holds the subunits exposed through both IContainsSubunits views; CobranetModule reads
        /// and replaces its contents, and it starts with one default module.
        /// </summary>
        private readonly IList<ISubunit> _subUnits = new List<ISubunit> {new GenericCobranetDevice(8, 4)};

        /// <summary>
        /// Backs IAudioOutputChannel.ChannelLevel only; the async level calls never read or write
        /// it.
        /// </summary>
        private double _channelLevel;
        #endregion Fields

        #region Constructors
        public MS571C() { }

        /// <summary>
        /// Replaces the default module with a new one carrying the given audio IP.
        /// </summary>
        public MS571C(IPAddress audioIPAddress)
        {
            CobranetModule = new GenericCobranetDevice(8, 4) {IP = audioIPAddress};
        }

        /// <summary>
        /// Makes the given module the only subunit.
        /// </summary>
        public MS571C(GenericCobranetDevice audioDevice)
        {
            CobranetModule = audioDevice;
        }

        #endregion Constructors

        public override SystemTypes SystemTypeID { get { return SystemTypes.MSCS571C; } }

        public GenericCobranetDevice CobranetModule
        {
            get
            {
                // The list can be emptied from outside through IContainsSubunits.SubUnits, so a
                // default module is put back before reading.
                if (_subUnits.Count == 0)
                {
                    _subUnits.Add(new GenericCobranetDevice(8, 4));
                }
                // Returns null when the list holds no GenericCobranetDevice, including after a
                // null was set, because OfType skips null entries; the null checks in the bundle
                // methods below cover this case.
                return _subUnits.OfType<GenericCobranetDevice>().FirstOrDefault();
            }
            private set
            {
                // Clearing first keeps exactly one subunit in the list.
                _subUnits.Clear();
                _subUnits.Add(value);
            }
        }
        /// <summary>
        /// Exposes the live list, so changes made by callers change what CobranetModule returns.
        /// </summary>
        IList<ISubunit> IContainsSubunits.SubUnits { get { return _subUnits; } }
        /// <summary>
        /// Always yields one item, which can be null.
        /// </summary>
        IEnumerable<GenericCobranetDevice> IContainsSubunits<GenericCobranetDevice>.SubUnits { get { yield return CobranetModule; } }
        #region Properties
        public bool EmergencyPageEnabled { get; set; }
        /// <summary>
        /// The device write happens first, so the cached flag changes only after that write
        /// completes without an exception.
        /// </summary>
        public async Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled)
        {
            await ObjectSet.DeviceManager.BackupAnnounceEnable.SetAsync((Evvofen.Garrinor.I24.Types.BOOLEAN)emergencyPageEnabled);
            EmergencyPageEnabled = emergencyPageEnabled;
        }
        /// <summary>
        /// Reads BackupAnnounceEnable from the device and refreshes the cached flag with it.
        /// </summary>
        public async Task<bool> GetEmergencyPageEnabledAsync()
        {
            var state = await ObjectSet.DeviceManager.BackupAnnounceEnable.GetAsync();

            return EmergencyPageEnabled = (bool)state;
        }
        #endregion Properties

        #region Select A Group
        #region Monitor Channel
        public CobranetAudioSource MonitorSource
        {
            get
            {
                // Gives the zero-based index of the first non-silent submap, or -1 if every submap
                // is silent. It is reported as a one-based Channel to match the setter below, or
                // as null when every submap is silent.
                var sub = CobranetModule.Receivers.First().SubMaps.ToList().FindIndex(a => a != 0);
                var bun = CobranetModule.Receivers.First().Bundle;

                // Example: if the first two submaps are zero and the third is not, FindIndex gives
                // 2 and the source reports Channel 3. This reads the module's current state;
                // GetMonitorSourceAsync refreshes it from the device first.
                return new CobranetAudioSource { Bundle = bun, Channel = sub >= 0 ? sub + 1 : null };
            }
            set
            {
                // Channel is one-based here, and a null Channel selects the first submap. Other
                // submaps are silenced first, so only one route stays active.
                for (int i = 0; i < CobranetModule.Receivers.First().SubMaps.Count(); i++)
                {
                    CobranetModule.Receivers.First().SubMaps[i] = CobranetAudioReceivingChannel.Silence;
                }
                CobranetModule.Receivers.First().SubMaps[value.Channel.GetValueOrDefault(1) - 1] = CobranetAudioReceivingChannel.SubChannel2;
                // A null Bundle becomes the default value of its type.
                CobranetModule.Receivers.First().Bundle = value.Bundle.GetValueOrDefault();
            }
        }
        public async Task SetMonitorSourceAsync(CobranetAudioSource source)
        {
            // A null Channel becomes 0 here, while the property setter above treats null as 1.
            // Other submaps are silenced, so only one route stays active.
            for (int i = 1; i <= CobranetModule.Receivers.First().SubMaps.Count(); i++)
            {
                if (i != source.Channel.GetValueOrDefault())
                    await CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
            }
            // Routing comes after the silencing loop, and the bundle is set last. With eight
            // submaps and Channel 3, seven calls silence submaps 1, 2 and 4 to 8 before submap 3
            // gets SubChannel2.
            await CobranetModule.Receivers.First().SetSubMapAsync(source.Channel.GetValueOrDefault(), CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await CobranetModule.Receivers.First().SetBundleAsync(source.Bundle.GetValueOrDefault()).ConfigureAwait(false);
        }
        public async Task<CobranetAudioSource> GetMonitorSourceAsync()
        {
            // Both reads complete before MonitorSource builds the result from the receiver's
            // submaps and bundle.
            await CobranetModule.Receivers.First().GetAllSubMapsAsync().ConfigureAwait(false);
            await CobranetModule.Receivers.First().GetBundleAsync().ConfigureAwait(false);

            return MonitorSource;
        }
        #endregion Monitor Channel

        #endregion Select A Group

        #region IAudioOutputChannel
        /// <summary>
        /// The station always reports itself as output channel 1.
        /// </summary>
        int IOutputChannel.ChannelNumber { get { return 1; } }

        Task IAudioOutputChannel.SetChannelLevelAsync(double level)
        {
            // Task.FromException returns a faulted task instead of throwing, so the
            // NotSupportedException appears only when the caller awaits the result; the getter
            // below behaves the same way.
            return Task.FromException(new NotSupportedException());
        }

        Task<double> IAudioOutputChannel.GetChannelLevelAsync()
        {
            return Task.FromException<double>(new NotSupportedException());
        }

        /// <summary>
        /// Stores the level locally without sending it to the device.
        /// </summary>
        double IAudioOutputChannel.ChannelLevel { get { return _channelLevel; } set { _channelLevel = value; } }
        #endregion IAudioOutputChannel

        #region IRequiresInitialization
        public bool IsInitialized
        {
            get
            {
                // True only once the audio module's MAC is known; a module the constructor or
                // getter added without one still needs InitializeAsync to read it.
                return CobranetModule?.Mac != null;
            }
        }
        public async Task<bool> InitializeAsync()
        {
            if (!IsInitialized)
            {
                var macObject = await ObjectSet.DeviceManager.CobranetMac.GetAsync().ConfigureAwait(false);
                // BitConverter.ToString gives uppercase hex pairs joined by dashes, which are then
                // removed: bytes 0x0A and 0x1B become "0A-1B" and then "0A1B". The module is
                // replaced by a new one holding only this MAC.
                CobranetModule = new GenericCobranetDevice(8, 4) { Mac = BitConverter.ToString(macObject.Data).Replace("-", string.Empty) };
            }
            // The result is always true; a failed read surfaces as an exception from the awaited
            // call instead.
            return true;
        }
        #endregion IRequiresInitialization

        #region IScreenOrientable
        public bool IsHorizontal { get; private set; }
        public async Task<bool> GetIsHorizontalAsync()
        {
            var state = await ObjectSet.DeviceManager.VerticalScreen.GetAsync();

            // VerticalScreen true means not horizontal, so the flag is inverted before caching.
            return IsHorizontal = !(bool)state;
        }
        #endregion IScreenOrientable

        /// <summary>
        /// Hides a Parse on the base type, so callers get an MS571C only when they call it through
        /// this type.
        /// </summary>
        public static new MS571C Parse(string message)
        {
            var match = MsgRegex.Match(message);

            if (!match.Success)
            {
                throw new FormatException("Format of the message did not match the expected format");
            }

            // Colons and dashes are stripped, so a 17-character MAC with five separators leaves 12
            // characters; MAC0 goes to the station and MAC1 to its new audio module.
            var maca = match.Groups["maca"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            var macb = match.Groups["macb"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            // Mic parses as UInt16, which holds any three-digit value, but Group parses as Byte,
            // so a group of 256 to 999 throws OverflowException. Name and Location are trimmed of
            // the spaces their greedy captures keep.
            return new MS571C
            {
                Name = match.Groups["name"].ToString().Trim(),
                Location = match.Groups["location"].ToString().Trim(),
                MicNumber = UInt16.Parse(match.Groups["mic"].ToString().Trim()),
                GroupNumber = Byte.Parse(match.Groups["group"].ToString().Trim()),
                Mac = maca,
                CobranetModule = new GenericCobranetDevice(8, 4) { Mac = macb },
            };
        }

        /// <summary>
        /// Configures the first transmitter: submap 1 carries SubChannel1 on the given bundle, the
        /// sub count is set to 1, both unicast settings are set to 3, and submaps 2 to 8 are
        /// silenced. First() throws if the module has no transmitters.
        /// </summary>
        public async Task Transmitter1BundleNumberAsync(ushort bundleNumber)
        {
            if (CobranetModule == null)
            {
                throw new InvalidOperationException("The CS571s CobranetModule was not set.");
            }

            await CobranetModule.Transmitters.First().SetSubMapAsync(1, CobranetAudioTransmittingChannel.SubChannel1).ConfigureAwait(false);
            await CobranetModule.Transmitters.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            await CobranetModule.Transmitters.First().SetSubCountAsync(1).ConfigureAwait(false);
            await CobranetModule.Transmitters.First().SetMaxUnicastAsync(3).ConfigureAwait(false);
            await CobranetModule.Transmitters.First().SetUnicastModeAsync(3).ConfigureAwait(false);
            for ( int i = 2; i <= 8; i++ )
            {
                await CobranetModule.Transmitters.First().SetSubMapAsync(i, CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Runs the same sequence as Transmitter1BundleNumberAsync on the second transmitter, with
        /// SubChannel2 on submap 1; ElementAt(1) throws if the module has fewer than two
        /// transmitters.
        /// </summary>
        public async Task Transmitter2BundleNumberAsync(ushort bundleNumber)
        {
            if (CobranetModule == null)
            {
                throw new InvalidOperationException("The CS571s CobranetModule was not set.");
            }

            await CobranetModule.Transmitters.ElementAt(1).SetSubMapAsync(1, CobranetAudioTransmittingChannel.SubChannel2).ConfigureAwait(false);
            await CobranetModule.Transmitters.ElementAt(1).SetBundleAsync(bundleNumber).ConfigureAwait(false);
            await CobranetModule.Transmitters.ElementAt(1).SetSubCountAsync(1).ConfigureAwait(false);
            await CobranetModule.Transmitters.ElementAt(1).SetMaxUnicastAsync(3).ConfigureAwait(false);
            await CobranetModule.Transmitters.ElementAt(1).SetUnicastModeAsync(3).ConfigureAwait(false);
            for ( int i = 2; i <= 8; i++ )
            {
                await CobranetModule.Transmitters.ElementAt(1).SetSubMapAsync(i, CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Unlike SetMonitorSourceAsync, this routes the chosen submap and sets the bundle before
        /// silencing the others. For a channel outside 1 to 8, the silencing calls reach all eight
        /// submaps.
        /// </summary>
        public async Task Receiver1BundleAndSubmapAsync(ushort bundleNumber, int channel)
        {
            if (CobranetModule == null)
            {
                throw new InvalidOperationException("The CS571s CobranetModule was not set.");
            }

            await CobranetModule.Receivers.First().SetSubMapAsync(channel, CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await CobranetModule.Receivers.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            for ( int i = 1; i <= 8; i++ )
            {
                if ( i != channel )
                {
                    await CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Gives the same result as Receiver1BundleAndSubmapAsync with channel 1, silencing submaps
        /// 2 to 8.
        /// </summary>
        public async Task MonitorBundleNumberAsync(ushort bundleNumber)
        {
            if (CobranetModule == null)
            {
                throw new InvalidOperationException("The CS571s CobranetModule was not set.");
            }

            await CobranetModule.Receivers.First().SetSubMapAsync(1, CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await CobranetModule.Receivers.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            for ( int i = 2; i <= 8; i++ )
            {
                await CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Uploads the file synchronously over FTP under its bare file name at the root of the
        /// given address, logging in with anonymous credentials.
        /// </summary>
        public void DeliverMicPackage(IPAddress sendToIp, string filePath)
        {
            var fileName = new FileInfo(filePath).Name;
            var fty = (FtpWebRequest)WebRequest.Create(string.Format("ftp://{0}/{1}", sendToIp, fileName));
            fty.Credentials = new NetworkCredential("anonymous", "software@vendor.example");
            fty.Method = WebRequestMethods.Ftp.UploadFile;

            using ( FileStream fs = System.IO.File.OpenRead(filePath) )
            {
                using ( var ftpstream = fty.GetRequestStream() )
                {
                    fs.CopyTo(ftpstream);
                    // The data transfer ends when the request stream closes, which must happen
                    // before GetResponse reads the server's final status.
                    ftpstream.Close();
                }
            }

            using ( FtpWebResponse response = (FtpWebResponse)fty.GetResponse() )
            {
                // Both FileActionOK (250) and ClosingData (226) count as success; any other status
                // becomes an IOException carrying the server's description.
                if ( response.StatusCode != FtpStatusCode.FileActionOK && response.StatusCode != FtpStatusCode.ClosingData )
                {
                    throw new System.IO.IOException("Error sending file: " + response.StatusDescription);
                }
            }
        }

        #region IKernelDevice

        public string KernelVersion { get; private set; }
        public async Task<string> GetKernelVersionAsync()
        {
            // Reads KernelVersion from the device manager and caches it as a string.
            var value = await ObjectSet.DeviceManager.KernelVersion.GetAsync();

            return KernelVersion = (string)value;
        }
        #endregion IKernelDevice

        #region IUptimeTrackable
        public TimeSpan? Uptime { get; private set; }
        public async Task<TimeSpan?> GetUptimeAsync()
        {
            var seconds = await ObjectSet.DeviceManager.UptimeSeconds.GetAsync();

            // The raw value is a count of seconds, so 90 becomes one minute and 30 seconds; once
            // fetched, Uptime is no longer null.
            return Uptime = TimeSpan.FromSeconds(seconds.Value);
        }
        #endregion IUptimeTrackable
    }
}
