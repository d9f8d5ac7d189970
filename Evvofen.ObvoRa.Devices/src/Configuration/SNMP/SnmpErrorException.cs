using System;
using Evvofen.ObvoRa.Devices.Helpers;

namespace Evvofen.ObvoRa.Devices.Configuration.SNMP
{
    /// <summary>
    /// An SNMP request that the device answered with an error status.
    /// </summary>
    public class SnmpErrorException : Exception
    {
        public SnmpErrorException(ErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// The status as the SNMP library reports it; both enumerations use the SNMP error-status
        /// numbers.
        /// </summary>
        public SnmpErrorException(Lextm.SharpSnmpLib.ErrorCode errorStatus, string message, Exception innerException)
            : this((ErrorCode)(int)errorStatus, message, innerException)
        {
        }

        public ErrorCode ErrorCode { get; }
    }
}
