/*
 * Drives one transmitter through Owner.Mib, using TXTableChannel of TxTable as the bundle and
 * TxSubChannelTable for the sub-maps and formats, with TransmitterNumber minus one as the row.
 * Bundle and sub-map writes go to the device first and update the cached Bundle or SubMaps only
 * after success, and reads refresh that cache. The format, unicast and sub-count setters write
 * through without caching.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class SnmpCobranetTransmitter : ICobranetTransmitter
    {
        public ICobranetDevice Owner { get; set; }
        public int TransmitterNumber { get; set; }
        public SnmpCobranetTransmitter(ICobranetDevice owner, int transmitterNumber)
        {
            Owner = owner;
            TransmitterNumber = transmitterNumber;
        }

        /// <summary>
        /// Cache only; assigning it sends nothing to the device.
        /// </summary>
        public int Bundle { get; set; }

        public async Task SetBundleAsync(int bundle)
        {
            await Owner.Mib.TxTable[TransmitterNumber - 1].TXTableChannel.SetAsync(bundle).ConfigureAwait(false);
            Bundle = bundle;
        }

        public async Task<int> GetBundleAsync()
        {
            var bundle = await Owner.Mib.TxTable[TransmitterNumber - 1].TXTableChannel.GetAsync().ConfigureAwait(false);
            Bundle = ((int)bundle);
            return Bundle;
        }

        /// <summary>
        /// Works one slot at a time, so a failure leaves earlier slots written and cached. A ninth
        /// entry throws in the indexer after its device write.
        /// </summary>
        public async Task SetAllSubMapsAsync(CobranetAudioTransmittingChannel[] subMaps)
        {
            for (var i = 0; i < subMaps.Length; i++)
            {
                await Owner.Mib.TxSubChannelTable[TransmitterNumber - 1, i].TxSubMap.SetAsync((int)subMaps[i]).ConfigureAwait(false);
                this[i + 1] = subMaps[i];
            }
        }

        public async Task<CobranetAudioTransmittingChannel[]> GetAllSubMapsAsync()
        {
            // The count comes from this transmitter's row length, which must not exceed the eight
            // cached slots.
            var length = Owner.Mib.TxSubChannelTable[TransmitterNumber - 1].Row.Length;
            var arr = new CobranetAudioTransmittingChannel[length];
            for (var i = 0; i < length; i++)
            {
                arr[i] = await GetSubMapAsync(i + 1).ConfigureAwait(false);
            }
            return arr;
        }

        public async Task SetSubMapAsync(int channelNumber, CobranetAudioTransmittingChannel subMap)
        {
            await Owner.Mib.TxSubChannelTable[TransmitterNumber - 1, channelNumber - 1].TxSubMap.SetAsync((int)subMap).ConfigureAwait(false);
            this[channelNumber] = subMap;
        }

        /// <summary>
        /// Stores the device value in the cache before returning it, so the result and
        /// this[channelNumber] agree afterwards.
        /// </summary>
        public async Task<CobranetAudioTransmittingChannel> GetSubMapAsync(int channelNumber)
        {
            var mapId = channelNumber;
            var subMap = await Owner.Mib.TxSubChannelTable[TransmitterNumber - 1, channelNumber - 1].TxSubMap
                .GetAsync().ConfigureAwait(false);
            this[mapId] = (CobranetAudioTransmittingChannel)(int)subMap;
            return this[channelNumber];
        }

        public CobranetAudioTransmittingChannel this[int channelNumber]
        {
            get => SubMaps[channelNumber - 1];
            set => SubMaps[channelNumber - 1] = value;
        }

        /// <summary>
        /// Eight-slot cache with index 0 for channel 1; a slot holds zero until it is set or read.
        /// </summary>
        public CobranetAudioTransmittingChannel[] SubMaps { get; } = new CobranetAudioTransmittingChannel[8];
        /// <summary>
        /// These four setters send the raw int, with channel one-based, and leave Bundle and
        /// SubMaps unchanged.
        /// </summary>
        public Task SetSubChannelFormatAsync(int channel, int subFormat)
        {
            return Owner.Mib.TxSubChannelTable[TransmitterNumber -1, channel -1].TxSubFormat.SetAsync(subFormat);
        }

        public Task SetUnicastModeAsync(int unicastMode)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableUnicastMode.SetAsync(unicastMode);
        }

        public Task SetMaxUnicastAsync(int maxUnicast)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableMaxUnicastMode.SetAsync(maxUnicast);
        }

        public Task SetSubCountAsync(int subCount)
        {
            return Owner.Mib.TxTable[TransmitterNumber - 1].TXTableSubCount.SetAsync(subCount);
        }
    }
}
