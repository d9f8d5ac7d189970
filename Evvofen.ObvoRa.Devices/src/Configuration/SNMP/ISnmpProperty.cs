/*
 * Describes an SNMP variable addressed by its OID string, with a Value and asynchronous get and
 * set. The typed form uses new to narrow Value and GetAsync, and adds a typed SetAsync overload.
 */
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    public interface ISnmpProperty
    {
        String OID { get; }

        ISnmpDataType Value { get; set; }

        Task<ISnmpDataType> GetAsync();
        Task SetAsync(ISnmpDataType value);
    }

    public interface ISnmpProperty<TType> :  ISnmpProperty
        where TType : ISnmpDataType
    {
        new TType Value { get; set; }

        new Task<TType> GetAsync();
        Task SetAsync(TType value);
    }
}
