/*
 * An SNMP device narrowed to a specific MIB type. It adds asynchronous reads of the device's
 * description and its uptime.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.SNMP;
    using System;
    using System.Threading.Tasks;

    public interface ISnmpDevice<out TMib> : Evvofen.ObvoRa.Devices.ISnmpDevice
        where TMib : SnmpMib
    {
        new TMib Mib { get; }
        Task<String> GetDescriptionAsync();
        Task<TimeSpan> GetUptimeAsync();

    } // ISnmpDevice
}
