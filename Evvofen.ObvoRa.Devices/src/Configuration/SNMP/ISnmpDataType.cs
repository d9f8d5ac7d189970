/*
 * Wraps an SNMP value so it converts to and from SharpSnmpLib's ISnmpData. The generic form adds
 * the matching plain .NET value.
 */
using Lextm.SharpSnmpLib;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    public interface ISnmpDataType
    {
        ISnmpData ToSharpLibType();
        ISnmpDataType FromSharpLibType(ISnmpData value);
    }

    public interface ISnmpDataType<TDotNetType> : ISnmpDataType
    {
        TDotNetType Value { get; set; }
    }
}
