/*
 * A Titan subunit whose ObjectSet is narrowed to an object set whose manager is a DeviceManager.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.I24;

    public interface ITitanSubunit<out TObjectSet> : Evvofen.ObvoRa.Devices.ITitanSubunit
        where TObjectSet : II24ObjectSet<Configuration.I24.Objects.DeviceManager>
    {
        new TObjectSet ObjectSet { get; }
    }
}
