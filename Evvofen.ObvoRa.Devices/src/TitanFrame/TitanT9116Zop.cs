/*
 * Defines a sixteen-channel Titan zone device that uses the amp-frame object set. The constructor
 * fills TitanChannels with keys 1 to 16, and each key is cast to TitanFrameChannelName to name its
 * TitanFrameChannel. The device reports T9116Zop as its system type and CM1 as its Cobranet
 * module, and shows as "TitanZOP16".
 */
using System.Security.Cryptography;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using SystemTypes = Evvofen.Garrinor.Messages.Objects.NodeMonitor.SystemTypes;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    [System.ComponentModel.Designer(typeof(TitanZoneDeviceDesigner))]
    [MaestroDesigner("Titan ZOP16")]
    public class TitanT9116Zop : TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel>
    {
        public TitanT9116Zop()
        {
            for (int i = 1; i <= 16; i++)
            {
                // The channel name comes straight from the loop counter, so key 5 maps to
                // (TitanFrameChannelName)5.
                TitanChannels.Add(i,new TitanFrameChannel(this, (TitanFrameChannelName)i));
            }
        }

        public override SystemTypes SystemTypeID => SystemTypes.T9116Zop;

        public override string ToString()
        {
            return "TitanZOP16";
        }
        public override CobranetModule CobranetModule => CobranetModule.CM1;
    }
}
