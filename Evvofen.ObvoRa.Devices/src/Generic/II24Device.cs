/*
 * A generic I24 device that redeclares IP and ObjectSet with new. ObjectSet is narrowed to
 * TObjectSet, and the device adds a settable Name.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.I24;
    using System.Net;

    public interface II24Device<out TObjectSet> : Evvofen.ObvoRa.Devices.II24Device
        where TObjectSet : II24ObjectSet
    {
        new IPAddress IP { get; set; }
        string Name { get; set; }
        new TObjectSet ObjectSet { get; }
    } // II24Device
}
