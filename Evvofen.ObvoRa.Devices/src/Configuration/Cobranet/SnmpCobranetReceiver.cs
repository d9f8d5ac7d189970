/*
 * Drives one receiver through Owner.Mib, using RxTable for the bundle and RxSubChannelTable for
 * the sub-maps, with ReceiverNumber minus one as the row. A device write updates the matching
 * cached value only after it completes, and every read refreshes that cache. Bundle and SubMaps
 * therefore hold the last value seen or set.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class SnmpCobranetReceiver : ICobranetReceiver
    {
        public ICobranetDevice Owner { get; set; }
        public int ReceiverNumber { get; set; }
        public SnmpCobranetReceiver(ICobranetDevice owner, int receiverNumber)
        {
            Owner = owner;
            ReceiverNumber = receiverNumber;
        }

        /// <summary>
        /// Cache only; assigning it sends nothing to the device.
        /// </summary>
        public int Bundle { get; set; }

        public async Task SetBundleAsync(int bundle)
        {
            await Owner.Mib.RxTable[ReceiverNumber - 1].RxChannel.SetAsync(bundle).ConfigureAwait(false);
            Bundle = bundle;
        }

        public async Task<int> GetBundleAsync()
        {
            var bundle = await Owner.Mib.RxTable[ReceiverNumber - 1].RxChannel.GetAsync().ConfigureAwait(false);
            Bundle = ((int)bundle);
            return Bundle;
        }

        /// <summary>
        /// Writes and caches one slot at a time. A failure partway leaves earlier slots written and
        /// cached, and later ones unchanged. A ninth entry throws in the indexer after its device
        /// write.
        /// </summary>
        public async Task SetAllSubMapsAsync(CobranetAudioReceivingChannel[] subMaps)
        {
            for (var i = 0; i < subMaps.Length; i++)
            {
                await Owner.Mib.RxSubChannelTable[ReceiverNumber - 1, i].RxSubMap.SetAsync((int)subMaps[i]).ConfigureAwait(false);
                this[i + 1] = subMaps[i];
            }
        }

        public async Task<CobranetAudioReceivingChannel[]> GetAllSubMapsAsync()
        {
            // The row length of this receiver's entry sets the count. GetSubMapAsync caches each
            // value, so that length must be eight or less.
            var length = Owner.Mib.RxSubChannelTable[ReceiverNumber - 1].Row.Length;
            var channels = new CobranetAudioReceivingChannel[length];
            for (var i = 0; i < length; i++)
            {
                channels[i] = await GetSubMapAsync(i + 1).ConfigureAwait(false);
            }
            return channels;
        }

        public async Task SetSubMapAsync(int channelNumber, CobranetAudioReceivingChannel subMap)
        {
            await Owner.Mib.RxSubChannelTable[ReceiverNumber - 1, channelNumber - 1].RxSubMap.SetAsync((int)subMap).ConfigureAwait(false);
            this[channelNumber] = subMap;
        }

        /// <summary>
        /// The device value is stored in the cache before it is returned, so the result and
        /// this[channelNumber] agree afterwards.
        /// </summary>
        public async Task<CobranetAudioReceivingChannel> GetSubMapAsync(int channelNumber)
        {
            var mapId = channelNumber;
            var subMap = await Owner.Mib.RxSubChannelTable[ReceiverNumber - 1, channelNumber - 1].RxSubMap
                .GetAsync().ConfigureAwait(false);
            this[mapId] = (CobranetAudioReceivingChannel) (int) subMap;
            return this[channelNumber];
        }

        public CobranetAudioReceivingChannel this[int channelNumber]
        {
            get => SubMaps[channelNumber-1];
            set => SubMaps[channelNumber-1] = value;
        }

        /// <summary>
        /// Eight-slot cache with index 0 for channel 1; a slot holds zero until it is set or read.
        /// </summary>
        public CobranetAudioReceivingChannel[] SubMaps { get; } = new CobranetAudioReceivingChannel[8];
    }
}
