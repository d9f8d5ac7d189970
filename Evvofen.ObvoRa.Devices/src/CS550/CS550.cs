/*
 * Represents a CS550 mic station whose audio side is one GenericCobranetDevice, held as its only
 * subunit. Parse builds a station from a text status line, taking the station MAC from MAC0 and
 * the module MAC from MAC1. Monitor routing lives in the module's first receiver. The
 * MonitorSource property only reads or edits that receiver's SubMaps and Bundle in memory,
 * GetMonitorSourceAsync queries the device before reading them, and the Set and BundleNumber
 * methods write to the device. The transmitter methods configure the first two transmitters, the
 * emergency page flag mirrors the device manager's BackupAnnounceEnable, and DeliverMicPackage
 * uploads a file over FTP.
 */
namespace Evvofen.ObvoRa.Devices.CS550
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Abstract;
    using Configuration.Channels.Outputs;
    using Configuration.Channels.Outputs.Generic;
    using Configuration.Cobranet;
    using Generic;
    using Evvofen.Garrinor.I24.Types;
    using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

    public class CS550 : I24MicStation<CS550Objects>,
        IMonitorListenerChannel<CobranetAudioSource>,
        IContainsSubunits<GenericCobranetDevice>,
        IContainsSubunits,
        IEmergencyMicStation
    {
        /// <summary>
        /// Each field is captured greedily and trimmed later by Parse. Mic and group must be one to
        /// three digits, and each MAC is exactly 17 characters, such as the colon or dash separated
        /// form 00:1A:2B:3C:4D:5E.
        /// </summary>
        private static readonly Regex MsgRegex = new Regex("Model:(?'model'.*) *Name:(?'name'.*) *Location:(?'location'.*) *Mic:(?'mic'\\d{1,3}) *Group:(?'group'\\d{1,3}) *MAC0:(?'maca'.{17}) *MAC1:(?'macb'.{17})");
        /// <summary>
        /// Starts with one default module, so the parameterless constructor still has a
        /// CobranetModule; the other constructors and Parse replace it through the private setter.
        /// </summary>
        private readonly IList<ISubunit> _subUnits = new List<ISubunit> { new GenericCobranetDevice(8, 4) };

        public CS550()
        {
        }

        public CS550(IPAddress audioIPAddress)
        {
            CobranetModule = new GenericCobranetDevice(8, 4) { IP = audioIPAddress };
        }

        public CS550(GenericCobranetDevice audioDevice)
        {
            CobranetModule = audioDevice;
        }

        public bool EmergencyPageEnabled { get; set; }

        /// <summary>
        /// Re-adds a default module if the list was emptied through IContainsSubunits.SubUnits.
        /// Returns null when the list holds no GenericCobranetDevice, including when null was
        /// stored, since OfType skips nulls; the methods below check for that case.
        /// </summary>
        public GenericCobranetDevice CobranetModule
        {
            get
            {
                if (this._subUnits.Count == 0)
                {
                    this._subUnits.Add(new GenericCobranetDevice(8, 4));
                }

                return this._subUnits.OfType<GenericCobranetDevice>().FirstOrDefault();
            }

            private set
            {
                // Clearing first keeps the list at exactly one entry, the given module.
                this._subUnits.Clear();
                this._subUnits.Add(value);
            }
        }

        public override SystemTypes SystemTypeID => SystemTypes.CS550;

        /// <summary>
        /// Hands out the live list, so changes made through it change what CobranetModule returns.
        /// </summary>
        IList<ISubunit> IContainsSubunits.SubUnits => this._subUnits;
        IEnumerable<GenericCobranetDevice> IContainsSubunits<GenericCobranetDevice>.SubUnits
        {
            get
            {
                // Yields one item, the current module, which may be null.
                yield return CobranetModule;
            }
        }

        public async Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled)
        {
            // The cached flag changes only after the device write completes, so a failed write
            // leaves it as it was.
            await this.ObjectSet.DeviceManager.BackupAnnounceEnable.SetAsync(emergencyPageEnabled);
            this.EmergencyPageEnabled = emergencyPageEnabled;
        }

        public async Task<bool> GetEmergencyPageEnabledAsync()
        {
            var result = await this.ObjectSet.DeviceManager.BackupAnnounceEnable.GetAsync();
            // Stores the value read from the device in EmergencyPageEnabled before returning it.
            return this.EmergencyPageEnabled = result;
        }

        public async Task<CobranetAudioSource> GetMonitorSourceAsync()
        {
            // Both reads on the first receiver are awaited before MonitorSource reads that
            // receiver's SubMaps and Bundle.
            await CobranetModule.Receivers.First().GetAllSubMapsAsync().ConfigureAwait(false);
            await CobranetModule.Receivers.First().GetBundleAsync().ConfigureAwait(false);
            return this.MonitorSource;
        }

        int IOutputChannel.ChannelNumber => 1;

        Task IAudioOutputChannel.SetChannelLevelAsync(double level)
        {
            // Level control is not supported; the exception is returned in a faulted Task, so it
            // surfaces when the caller awaits.
            return Task.FromException(new NotSupportedException());
        }

        Task<double> IAudioOutputChannel.GetChannelLevelAsync()
        {
            return Task.FromException<double>(new NotSupportedException());
        }

        /// <summary>
        /// Only stores a value in memory; nothing is sent to the device.
        /// </summary>
        double IAudioOutputChannel.ChannelLevel { get; set; }

        public CobranetAudioSource MonitorSource
        {
            get
            {
                // Channel is the one-based number of the first non-silent submap, to match the
                // setter below, or null if all are silent.
                var monitorSubmap = CobranetModule.Receivers.First().SubMaps.ToList().FindIndex(a => a != CobranetAudioReceivingChannel.Silence);
                var monitorBundle = CobranetModule.Receivers.First().Bundle;

                // For example, submaps Silence, Silence, SubChannel2 give index 2 and so Channel
                // 3.
                return new CobranetAudioSource { Bundle = monitorBundle, Channel = monitorSubmap >= 0 ? monitorSubmap + 1 : null };
            }
            set
            {
                // Setter takes a one-based channel (null means 1), so Channel 3 writes index 2.
                // Other submaps are silenced first, so only one route stays active.
                for (int i = 0; i < CobranetModule.Receivers.First().SubMaps.Count(); i++)
                {
                    CobranetModule.Receivers.First().SubMaps[i] = CobranetAudioReceivingChannel.Silence;
                }
                CobranetModule.Receivers.First().SubMaps[(value.Channel ?? 1) - 1] = CobranetAudioReceivingChannel.SubChannel2;
                // A null bundle is written as 0.
                CobranetModule.Receivers.First().Bundle = value.Bundle ?? 0;
            }
        }

        public async Task SetMonitorSourceAsync(CobranetAudioSource source)
        {
            // Passes the channel straight through, with null meaning 0, unlike the setter above,
            // which defaults to 1 and subtracts one. Other submaps are silenced, so only one route
            // stays active.
            for (int i = 1; i <= CobranetModule.Receivers.First().SubMaps.Count(); i++)
            {
                if (i != (source.Channel ?? 0))
                    await CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
            }
            // Silencing runs before the chosen submap is routed, and the bundle is set last. For
            // Channel 3 on eight submaps, submaps 1, 2 and 4 to 8 are silenced, then submap 3 gets
            // SubChannel2.
            await CobranetModule.Receivers.First().SetSubMapAsync(source.Channel ?? 0, CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await CobranetModule.Receivers.First().SetBundleAsync(source.Bundle ?? 0).ConfigureAwait(false);
        }

        public static CS550 Parse(string message)
        {
            // A message that does not match throws FormatException; a group above 255 passes the
            // pattern but makes byte.Parse throw OverflowException.
            var match = CS550.MsgRegex.Match(message);

            if (!match.Success)
            {
                throw new FormatException("Format of the message did not match the expected format");
            }

            // Separators are removed, so 00-1A-2B-3C-4D-5E becomes 001A2B3C4D5E.
            var macAString = match.Groups["maca"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            var macBString = match.Groups["macb"].ToString().Replace(":", string.Empty).Replace("-", string.Empty).Trim();

            // Setting CobranetModule here replaces the default module, so the new station holds
            // one module carrying the MAC1 value.
            return new CS550
            {
                Name = match.Groups["name"].ToString().Trim(),
                Location = match.Groups["location"].ToString().Trim(),
                MicNumber = ushort.Parse(match.Groups["mic"].ToString().Trim()),
                GroupNumber = byte.Parse(match.Groups["group"].ToString().Trim()),
                Mac = macAString,
                CobranetModule = new GenericCobranetDevice(8, 4) { Mac = macBString }
            };
        }

        /// <summary>
        /// Sets the module's first transmitter to send SubChannel1 on submap 1 in the given bundle
        /// with a sub count of 1, then silences submaps 2 to 8 so only submap 1 carries audio. The
        /// calls run in sequence, so a failure stops the rest and leaves earlier settings applied.
        /// </summary>
        public async Task Transmitter1BundleNumberAsync(ushort bundleNumber)
        {
            if (this.CobranetModule == null)
            {
                throw new InvalidOperationException("The CS550s CobranetModule was not set.");
            }

            await this.CobranetModule.Transmitters.First().SetSubMapAsync(1, CobranetAudioTransmittingChannel.SubChannel1).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.First().SetSubCountAsync(1).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.First().SetMaxUnicastAsync(3).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.First().SetUnicastModeAsync(3).ConfigureAwait(false);

            for (var i = 2; i <= 8; i++)
            {
                await this.CobranetModule.Transmitters.First().SetSubMapAsync(i, CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same sequence as Transmitter1BundleNumberAsync, applied to the second transmitter with
        /// SubChannel2 on submap 1; ElementAt(1) throws if the module has fewer than two
        /// transmitters.
        /// </summary>
        public async Task Transmitter2BundleNumberAsync(ushort bundleNumber)
        {
            if (this.CobranetModule == null)
            {
                throw new InvalidOperationException("The CS550s CobranetModule was not set.");
            }

            await this.CobranetModule.Transmitters.ElementAt(1).SetSubMapAsync(1, CobranetAudioTransmittingChannel.SubChannel2).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.ElementAt(1).SetBundleAsync(bundleNumber).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.ElementAt(1).SetSubCountAsync(1).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.ElementAt(1).SetMaxUnicastAsync(3).ConfigureAwait(false);
            await this.CobranetModule.Transmitters.ElementAt(1).SetUnicastModeAsync(3).ConfigureAwait(false);

            for (var i = 2; i <= 8; i++)
            {
                await this.CobranetModule.Transmitters.ElementAt(1).SetSubMapAsync(i, CobranetAudioTransmittingChannel.Silence).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Routes the given submap before setting the bundle, then silences every other submap from
        /// 1 to 8; for channel 5, submaps 1 to 4 and 6 to 8 become Silence. The range is fixed at
        /// 8, whereas SetMonitorSourceAsync uses the receiver's SubMaps count.
        /// </summary>
        public async Task Receiver1BundleAndSubmapAsync(ushort bundleNumber, int channel)
        {
            if (this.CobranetModule == null)
            {
                throw new InvalidOperationException("The CS550s CobranetModule was not set.");
            }

            await this.CobranetModule.Receivers.First().SetSubMapAsync(channel, CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await this.CobranetModule.Receivers.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            for (var i = 1; i <= 8; i++)
            {
                if (i != channel)
                {
                    await this.CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Uploads the file synchronously over FTP with the anonymous user, into the server's root
        /// folder under the file's own name; the directory part of filePath is dropped.
        /// </summary>
        public void DeliverMicPackage(IPAddress sendToIp, string filePath)
        {
            var fileName = new FileInfo(filePath).Name;

            var request = (FtpWebRequest)WebRequest.Create(string.Format("ftp://{0}/{1}", sendToIp, fileName));
            request.Credentials = new NetworkCredential("anonymous", "software@vendor.example");
            request.Method = WebRequestMethods.Ftp.UploadFile;

            using (var fs = File.OpenRead(filePath))
            using (var ftpStream = request.GetRequestStream())
            {
                fs.CopyTo(ftpStream);
                // The request stream must be closed before GetResponse so the upload finishes and
                // the server's final reply can be read.
                ftpStream.Close();
            }

            using (var response = (FtpWebResponse)request.GetResponse())
            {
                // Success is FTP reply 250 (FileActionOK) or 226 (ClosingData); any other status
                // throws IOException with the server's description.
                if (response.StatusCode != FtpStatusCode.FileActionOK && response.StatusCode != FtpStatusCode.ClosingData)
                {
                    throw new IOException("Error sending file: " + response.StatusDescription);
                }
            }
        }

        /// <summary>
        /// Same effect as Receiver1BundleAndSubmapAsync with channel 1: submap 1 is routed, the
        /// bundle is set, then submaps 2 to 8 are silenced.
        /// </summary>
        public async Task MonitorBundleNumberAsync(ushort bundleNumber)
        {
            if (this.CobranetModule == null)
            {
                throw new InvalidOperationException("The CS550s CobranetModule was not set.");
            }

            await this.CobranetModule.Receivers.First().SetSubMapAsync(1, CobranetAudioReceivingChannel.SubChannel2).ConfigureAwait(false);
            await this.CobranetModule.Receivers.First().SetBundleAsync(bundleNumber).ConfigureAwait(false);
            for (var i = 2; i <= 8; i++)
            {
                await this.CobranetModule.Receivers.First().SetSubMapAsync(i, CobranetAudioReceivingChannel.Silence).ConfigureAwait(false);
            }
        }
    }
}
