/*
 * Defines a sixteen-channel Titan zone device that is built the same way as the ZOP16 but reports
 * T9160Ipau as its system type and shows as "TitanIPAU". Its ManufacturerID and ProductID
 * constants hold the same values as those on TitanT9008DSP.
 */
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.ComponentModel;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    [System.ComponentModel.Designer(typeof(TitanZoneDeviceDesigner))]
    [MaestroDesigner("Titan IP")]
    public class TitanT9160 : Abstract.TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel>
    {
        public const int ManufacturerID = 22;
        public const int ProductID = 1;
        public TitanT9160() : base()
        {
            for (int i = 1; i <= 16; i++)
            {
                TitanChannels.Add(i, new TitanFrameChannel(this, (TitanFrameChannelName)i));
            }
        }

        public override SystemTypes SystemTypeID => SystemTypes.T9160Ipau;

        public override string ToString()
        {
            return "TitanIPAU";
        }

        public override CobranetModule CobranetModule => CobranetModule.CM1;
    }
}
