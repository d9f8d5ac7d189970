/*
 * Adapts an I24 Receiver object to ICobranetReceiver, mapping the bundle to BundleNumber and each
 * sub-channel map to one entry of SubChannelDestinations. The async methods go through SetAsync
 * and GetAsync, while Bundle, the indexer and SubMaps use the stored PropValue without awaiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class I24CobranetReceiver : ICobranetReceiver
    {
        private readonly Receiver rx;

        public I24CobranetReceiver(Receiver rx)
        {
            this.rx = rx;
        }
        /// <summary>
        /// The int is narrowed to ushort before it is wrapped in UWORD, so only 0 to 65535
        /// round-trip; in an unchecked context 70000 becomes 4464.
        /// </summary>
        public int Bundle
        {
            get => (ushort)rx.BundleNumber.PropValue;
            set => rx.BundleNumber.PropValue = (UWORD)(ushort)value;
        }
        public Task SetBundleAsync(int bundle)
        {
            return rx.BundleNumber.SetAsync((UWORD)(ushort)bundle);
        }

        public async Task<int> GetBundleAsync()
        {
            return (ushort)await rx.BundleNumber.GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Writes one destination at a time in input order. An input longer than
        /// SubChannelDestinations makes ElementAt throw after the earlier entries are written.
        /// </summary>
        public async Task SetAllSubMapsAsync(CobranetAudioReceivingChannel[] subMaps)
        {
            for (var i = 0; i < subMaps.Length; i++)
            {
                await rx.SubChannelDestinations.ElementAt(i).SetAsync((UBYTE)(byte)(int)subMaps[i]).ConfigureAwait(false);
            }
        }

        public async Task<CobranetAudioReceivingChannel[]> GetAllSubMapsAsync()
        {
            var tmpList = new List<CobranetAudioReceivingChannel>();
            // Reads sequentially, giving one entry per destination in sequence order.
            foreach (var sub in rx.SubChannelDestinations)
            {
                tmpList.Add((CobranetAudioReceivingChannel)(int)await sub.GetAsync().ConfigureAwait(false));
            }
            return tmpList.ToArray();
        }

        public Task SetSubMapAsync(int channelNumber, CobranetAudioReceivingChannel subMap)
        {
            // channelNumber is one-based.
            return rx.SubChannelDestinations.ElementAt(channelNumber - 1).SetAsync((UBYTE)(byte)(int)subMap);
        }

        public async Task<CobranetAudioReceivingChannel> GetSubMapAsync(int channelNumber)
        {
            return (CobranetAudioReceivingChannel) (byte) await rx.SubChannelDestinations.ElementAt(channelNumber - 1)
                       .GetAsync().ConfigureAwait(false);
        }

        public CobranetAudioReceivingChannel this[int channelNumber]
        {
            get => (CobranetAudioReceivingChannel)(byte)rx.SubChannelDestinations.ElementAt(channelNumber - 1).PropValue;
            set => rx.SubChannelDestinations.ElementAt(channelNumber - 1).PropValue = (UBYTE)(byte) (int)value;
        }

        /// <summary>
        /// Rebuilt from PropValue on each access, so it shows stored values without a device read,
        /// and editing the returned array changes nothing.
        /// </summary>
        public CobranetAudioReceivingChannel[] SubMaps => rx.SubChannelDestinations
            .Select(a=>(int)a.PropValue.Value)
            .Cast<CobranetAudioReceivingChannel>()
            .ToArray();
    }
}
