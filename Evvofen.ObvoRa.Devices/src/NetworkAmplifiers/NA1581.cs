/*
 * Models a single-channel amplifier on CobraNet. Construction creates four receivers and four
 * transmitters, the one channel object is made on first access, and the device type is confirmed
 * by comparing the manufacturer and product IDs read from the MIB with this class's constants.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{
    public class NA1581 : CobranetDevice<NA1581Mib>, IHasAudioOutputs<NA1581Channel>
    {
        public const int ManufacturerID = 22;
        public const int ProductID = 15;

        private const int NumberOfChannels = 1;

        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        public NA1581()
        {
            var tempReceivers = new List<SnmpCobranetReceiver>();
            // Loop index 0 to 3 becomes receiver and transmitter numbers 1 to 4.
            for (int i = 0; i < 4; i++) tempReceivers.Add(new SnmpCobranetReceiver(this, i + 1));
            receivers = tempReceivers;
            var tempTransmitters = new List<SnmpCobranetTransmitter>();
            for (int i = 0; i < 4; i++) tempTransmitters.Add(new SnmpCobranetTransmitter(this, i + 1));
            transmitters = tempTransmitters;
        }

        public override Task<DeviceVersion> GetVersionAsync()
        {
            // Returns the Version already held, in a completed task, without querying the device.
            return Task.FromResult(Version);
        }

        private readonly List<NA1581Channel> channels = new List<NA1581Channel>(NumberOfChannels);
        public IEnumerable<NA1581Channel> Channels
        {
            get 
            {
                // The lock stops concurrent first readers from adding the channel twice; the list
                // is returned and enumerated after the lock is released.
                lock (channels)
                {
                    if (channels.Count == 0)
                    {
                        channels.Add(new NA1581Channel(this, ChannelName.Channel1));
                    }

                    return channels; 
                }
            }
        }

        public NA1581Channel this[int channelNumber]
        {
            // Channel numbers are 1-based, so 1 maps to element 0 and any other value throws.
            get { return Channels.ElementAt(channelNumber - 1); }
        }

        public enum ChannelName
        {
            Channel1 = 1
        }

        public override async Task<bool> VerifyDeviceTypeAsync()
        {
            var mfgid = (int) await Mib.ManufacturerID.GetAsync().ConfigureAwait(false);
            var prodid = (int) await Mib.ProductID.GetAsync().ConfigureAwait(false);
            // Both IDs must match; a mismatch in either returns false.
            return mfgid == ManufacturerID && prodid == ProductID;
        }
    }
}
