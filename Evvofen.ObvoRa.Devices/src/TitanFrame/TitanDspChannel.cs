/*
 * Titan channel for DSP8 frames whose level lives in the mixer output EQ gain; both level methods
 * talk to that object and mirror the result in ChannelLevel.
 */
#region

using System;
using System.Threading.Tasks;

#endregion

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public class TitanDspChannel : TitanChannel<TitanDspChannelObjects>
    {
        public TitanDspChannel(ITitanZoneDevice<Configuration.I24.ObjectSets.TitanDSP8Objects, TitanDspChannel> owner, TitanDspChannelName channel) : base(owner, (uint)channel) => ChannelObjects = new TitanDspChannelObjects(owner, channel);

        public override async Task<double> GetChannelLevelAsync()
        {
            Evvofen.Garrinor.I24.Types.evvofenDB1 level = await ChannelObjects.MixerOutput.EQGain.GetAsync()
                .ConfigureAwait(false);
            // Stores the value just read so ChannelLevel matches the device after a read.
            ChannelLevel = level.Value;
            return ChannelLevel;
        }

        public override async Task SetChannelLevelAsync(double level)
        {
            await ChannelObjects.MixerOutput.EQGain.SetAsync((Evvofen.Garrinor.I24.Types.evvofenDB1)level)
                .ConfigureAwait(false);
            // Updated only after SetAsync completes, so a failed write keeps the previous stored
            // level.
            ChannelLevel = level;
        }
    }
}
