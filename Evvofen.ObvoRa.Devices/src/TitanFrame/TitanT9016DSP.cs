/*
 * Models the 16-channel Titan DSP as a zone device. The constructor fills TitanChannels with keys
 * 1 to 16, each tied back to this device. The overrides report its system type, display name and
 * CM1 network module.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public class TitanT9016DSP : TitanZoneDevice<TitanDSP16Objects, TitanDspChannel>
    {
        /// <summary>
        /// The 24- and 32-channel classes declare the same ID pair, so only SystemTypeID tells
        /// these models apart.
        /// </summary>
        public const int ManufacturerID = 22;
        public const int ProductID = 1;

        public TitanT9016DSP()
        {
            for (var ch = 1; ch <= 16; ch++)
                this.TitanChannels.Add(ch, new TitanDspChannel(this, (TitanDspChannelName)ch));
        }

        public override SystemTypes SystemTypeID => SystemTypes.T9016Dsp;
        
        public override string ToString() => "T9016DSP";

        public override CobranetModule CobranetModule => CobranetModule.CM1;
    }
}
