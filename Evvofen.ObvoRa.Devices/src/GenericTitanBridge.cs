/*
 * Binds the Titan device base to the bridge object set and reports the Titanbridge system type.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices
{
    public sealed class GenericTitanBridge : TitanDevice<TitanSubunits.TitanBridgeObjects<Configuration.I24.Objects.Titan.Subunits.TitanSubunitManager>>
    {
        public override SystemTypes SystemTypeID => SystemTypes.Titanbridge;
    }
}
