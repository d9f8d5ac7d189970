using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Configuration.I24;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// A Titan amplifier frame seen through its object set and its zone channels. Both type
    /// parameters are covariant so that a DSP frame can be handed where a general zone owner is
    /// expected.
    /// </summary>
    public interface ITitanZoneDevice<out TObjectSet, out TChannel> : Generic.II24Device<TObjectSet>
        where TObjectSet : II24ObjectSet
    {
        IEnumerable<TChannel> Channels { get; }
    }
}
