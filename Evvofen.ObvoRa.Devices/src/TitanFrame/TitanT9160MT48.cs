/*
 * Defines a Titan frame device with 16 channels that reports its system type, a fixed display name
 * and CM1 as its CobraNet module.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    using Abstract;
    using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
    using Generic;

    public class TitanT9160MT48 : TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel>
    {
        public const int ManufacturerID = 22;
        public const int ProductID = 1;

        public TitanT9160MT48()
        {
            // Channel i is keyed by i and named by casting i to TitanFrameChannelName, so the keys
            // run from 1 to 16.
            for (var i = 1; i <= 16; i++)
            {
                TitanChannels.Add(i, new TitanFrameChannel(this, (TitanFrameChannelName)i));
            }
        }

        public override SystemTypes SystemTypeID => SystemTypes.T9160MT48;
        public override string ToString()
        {
            return "TitanIPAU L-MT";
        }

        public override CobranetModule CobranetModule => CobranetModule.CM1;
    }
}
