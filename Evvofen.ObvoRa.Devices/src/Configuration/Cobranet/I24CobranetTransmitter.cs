/*
 * Adapts an I24 Transmitter object to ICobranetTransmitter. The bundle maps to BundleNumber, each
 * sub-channel map to an entry of SubChannelRouteSources, and the formats, unicast mode, maximum
 * unicast and sub-channel count to their own properties. The async methods go through SetAsync and
 * GetAsync, while Bundle, the indexer and SubMaps use PropValue without awaiting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    public class I24CobranetTransmitter : ICobranetTransmitter
    {
        private readonly Transmitter tx;

        public I24CobranetTransmitter(Transmitter tx)
        {
            this.tx = tx;
        }

        /// <summary>
        /// Narrowed to ushort inside UWORD, so only 0 to 65535 round-trip; in an unchecked context
        /// -1 becomes 65535.
        /// </summary>
        public int Bundle
        {
            get => (ushort)tx.BundleNumber.PropValue;
            set => tx.BundleNumber.PropValue = (UWORD)(ushort)value;
        }
        public Task SetBundleAsync(int bundle)
        {
            return tx.BundleNumber.SetAsync((UWORD)(ushort)bundle);
        }

        public async Task<int> GetBundleAsync()
        {
            return (ushort)await tx.BundleNumber.GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Sets each route source in input order and awaits it before the next. An input longer
        /// than SubChannelRouteSources makes ElementAt throw after the earlier writes.
        /// </summary>
        public async Task SetAllSubMapsAsync(CobranetAudioTransmittingChannel[] subMaps)
        {
            for (var i = 0; i < subMaps.Length; i++)
            {
                await tx.SubChannelRouteSources.ElementAt(i).SetAsync((UBYTE) (byte) (int) subMaps[i]).ConfigureAwait(false);
            }
        }

        public async Task<CobranetAudioTransmittingChannel[]> GetAllSubMapsAsync()
        {
            var tmpList = new List<CobranetAudioTransmittingChannel>();
            // Gives one entry per route source, read sequentially.
            foreach (var sub in tx.SubChannelRouteSources)
            {
                tmpList.Add((CobranetAudioTransmittingChannel) (int) await sub.GetAsync().ConfigureAwait(false));
            }
            return tmpList.ToArray();
        }

        public Task SetSubMapAsync(int channelNumber, CobranetAudioTransmittingChannel subMap)
        {
            return tx.SubChannelRouteSources.ElementAt(channelNumber - 1).SetAsync((UBYTE)(byte)(int)subMap);
        }

        public async Task<CobranetAudioTransmittingChannel> GetSubMapAsync(int channelNumber)
        {
            return (CobranetAudioTransmittingChannel)(byte)await tx.SubChannelRouteSources.ElementAt(channelNumber - 1)
                       .GetAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// One-based; it reads and writes the stored PropValue, not the device.
        /// </summary>
        public CobranetAudioTransmittingChannel this[int channelNumber]
        {
            get => (CobranetAudioTransmittingChannel) (byte) tx.SubChannelRouteSources.ElementAt(channelNumber - 1).PropValue;
            set => tx.SubChannelRouteSources.ElementAt(channelNumber - 1).PropValue = (UBYTE)(byte)(int)value;
        }

        /// <summary>
        /// Rebuilt from PropValue on every access, so editing the returned array has no effect on
        /// the transmitter.
        /// </summary>
        public CobranetAudioTransmittingChannel[] SubMaps => tx.SubChannelRouteSources
            .Select(a => (int)a.PropValue.Value)
            .Cast<CobranetAudioTransmittingChannel>()
            .ToArray();
        /// <summary>
        /// channel is one-based; subFormat passes through uint into ULWORD, so -1 arrives as
        /// 4294967295 in an unchecked context.
        /// </summary>
        public Task SetSubChannelFormatAsync(int channel, int subFormat)
        {
            return tx.SubChannelTransmitFormats.ElementAt(channel - 1).SetAsync((ULWORD)(uint)subFormat);
        }

        /// <summary>
        /// These three setters narrow the int to byte inside UBYTE, so only 0 to 255 arrive
        /// unchanged and 256 becomes 0.
        /// </summary>
        public Task SetUnicastModeAsync(int unicastMode)
        {
            return tx.UnicastMode.SetAsync((UBYTE)(byte)unicastMode);
        }

        public Task SetMaxUnicastAsync(int maxUnicast)
        {
            return tx.MaxUnicast.SetAsync((UBYTE)(byte)maxUnicast);
        }

        public Task SetSubCountAsync(int subCount)
        {
            return tx.SubChannelCount.SetAsync((UBYTE)(byte)subCount);
        }
    }
}
