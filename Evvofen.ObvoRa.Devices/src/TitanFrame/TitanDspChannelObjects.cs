/*
 * Channel object set for one DSP8 channel: the base class receives the channel name converted to a
 * number, and this class also keeps the typed owner and the channel name as given.
 */
#region

using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.ObjectSets;

#endregion

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public class TitanDspChannelObjects : TitanChannelObjects
    {
        public TitanDspChannelObjects(ITitanZoneDevice<TitanDSP8Objects, TitanDspChannel> ownerDevice,
            TitanDspChannelName channel) : base(ownerDevice, (uint)channel)
        {
            OwnerDevice = ownerDevice;
            Channel = channel;
        }

        public TitanDspChannelName Channel { get; }
        public ITitanZoneDevice<TitanDSP8Objects, TitanDspChannel> OwnerDevice { get; }
    }
}
