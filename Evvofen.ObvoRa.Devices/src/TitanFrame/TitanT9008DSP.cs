/*
 * Defines a Titan zone device with eight DSP channels, keyed 1 to 8, each built in the constructor
 * by casting its key to TitanDspChannelName. The device reports T9008Dsp as its system type and
 * CM1 as its Cobranet module, and shows as "T9008DSP".
 */
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.ComponentModel;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    [System.ComponentModel.Designer(typeof(TitanZoneDeviceDesigner))]
    [MaestroDesigner("Titan DSP")]
    public class TitanT9008DSP : Abstract.TitanZoneDevice<Configuration.I24.ObjectSets.TitanDSP8Objects, TitanDspChannel>
    {
        public const int ManufacturerID = 22;
        public const int ProductID = 1;
        public TitanT9008DSP() : base()
        {
            // Keys start at 1, so the channel name cast from each key must have values 1 through
            // 8.
            for (int i = 1; i <= 8; i++)
            {
                TitanChannels.Add(i, new TitanDspChannel(this, (TitanDspChannelName)i));
            }
        }        

        public override SystemTypes SystemTypeID => SystemTypes.T9008Dsp;

        public override string ToString()
        {
            return "T9008DSP";
        }

        public override CobranetModule CobranetModule => CobranetModule.CM1;
    }
}
