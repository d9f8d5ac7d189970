/*
 * Converts between SharpSnmpLib's SnmpType and ISnmpData and the ManagedDataTypes enumeration. One
 * direction turns an SNMP object's type code into a managed type; the other builds ISnmpData from
 * a managed type and its string value. Both switches cover the same nine types, and any other
 * value in either direction throws NotImplementedException.
 */
using System;
using Lextm.SharpSnmpLib;
using SnmpAgent.Library.Contracts;

namespace SnmpAgentLibrary.Management.Extensions
{
    /// <summary>
    /// Conversions between SNMP data types and Managed data types.
    /// </summary>
    public static class EnumerationExtensions
    {
        /// <summary>
        /// Returns the ManagedDataTypes value matching the given SnmpType.
        /// </summary>
        public static ManagedDataTypes ToManagedDataType(this SnmpType value)
        {
            // Any SnmpType not listed here falls to default and throws, even if the library
            // defines it.
            switch (value)
            {
                case SnmpType.Integer32:
                    return ManagedDataTypes.Integer32;
                case SnmpType.OctetString:
                    return ManagedDataTypes.OctetString;
                case SnmpType.Null:
                    return ManagedDataTypes.NullType;
                case SnmpType.ObjectIdentifier:
                    return ManagedDataTypes.ObjectId;
                case SnmpType.IPAddress:
                    return ManagedDataTypes.IpAddress;
                case SnmpType.Counter32:
                    return ManagedDataTypes.Counter32;
                case SnmpType.Gauge32:
                    return ManagedDataTypes.Gauge32;
                case SnmpType.TimeTicks:
                    return ManagedDataTypes.TimeTicks;
                case SnmpType.Counter64:
                    return ManagedDataTypes.Counter64;
                default:
                    throw new NotImplementedException("Conversion from SnmpType (for SnmpData Objects) to SnmpDataTypes (for Managed Objects) not implemented.");
            }
        }

        /// <summary>
        /// Builds the ISnmpData matching the given ManagedDataTypes and value.
        /// </summary>
        public static ISnmpData ToISnmpData(this ManagedDataTypes dataType, string dataValue)
        {
            // The numeric cases parse dataValue with Convert. Non-numeric text throws
            // FormatException, and out-of-range text throws OverflowException: for example,
            // "4294967296" is too large for Counter32. A null string gives 0.
            switch (dataType)
            {
                case ManagedDataTypes.Integer32:
                    return new Integer32(Convert.ToInt32(dataValue));
                case ManagedDataTypes.OctetString:
                    return new OctetString(dataValue);
                // dataValue is ignored here, so any string yields the same Null.
                case ManagedDataTypes.NullType:
                    return new Null();
                case ManagedDataTypes.ObjectId:
                    return new ObjectIdentifier(dataValue);
                case ManagedDataTypes.IpAddress:
                    return new IP(dataValue);
                // Counter32, Gauge32 and TimeTicks share the unsigned 32-bit parse, so negative
                // text such as "-1" overflows.
                case ManagedDataTypes.Counter32:
                    return new Counter32(Convert.ToUInt32(dataValue));
                case ManagedDataTypes.Gauge32:
                    return new Gauge32(Convert.ToUInt32(dataValue));
                case ManagedDataTypes.TimeTicks:
                    return new TimeTicks(Convert.ToUInt32(dataValue));
                case ManagedDataTypes.Counter64:
                    return new Counter64(Convert.ToUInt64(dataValue));
                default:
                    throw new NotImplementedException("Conversion from [ManagedDataTypes, Value] pair (for Managed Objects) to ISnmpData not implemented.");
            }
        }
    }
}
