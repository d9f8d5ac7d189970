// Stand-in for Lextm.SharpSnmpLib: SnmpType, the SNMP type codes (their BER tags), and SnmpException.
using System;

namespace Lextm.SharpSnmpLib
{
    /// <summary>
    /// Each member's value is the BER tag of its type.
    /// </summary>
    public enum SnmpType
    {
        Integer32 = 0x02,
        OctetString = 0x04,
        Null = 0x05,
        ObjectIdentifier = 0x06,
        Sequence = 0x30,
        IPAddress = 0x40,
        Counter32 = 0x41,
        Gauge32 = 0x42,
        TimeTicks = 0x43,
        Opaque = 0x44,
        Counter64 = 0x46,
        NoSuchObject = 0x80,
        NoSuchInstance = 0x81,
        EndOfMibView = 0x82,
        GetRequestPdu = 0xA0,
        GetNextRequestPdu = 0xA1,
        ResponsePdu = 0xA2,
        SetRequestPdu = 0xA3,
        TrapV1Pdu = 0xA4,
        GetBulkRequestPdu = 0xA5
    }

    /// <summary>
    /// SNMP message versions, valued as on the wire (v2c is 1).
    /// </summary>
    public enum VersionCode
    {
        V1 = 0,
        V2 = 1,
        V3 = 3
    }

    /// <summary>
    /// The generic trap types of a v1 trap (RFC 1157).
    /// </summary>
    public enum GenericCode
    {
        ColdStart = 0,
        WarmStart = 1,
        LinkDown = 2,
        LinkUp = 3,
        AuthenticationFailure = 4,
        EgpNeighborLoss = 5,
        EnterpriseSpecific = 6
    }

    /// <summary>
    /// The error-status values of a response (RFC 1157 and RFC 3416).
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        TooBig = 1,
        NoSuchName = 2,
        BadValue = 3,
        ReadOnly = 4,
        GenError = 5,
        NoAccess = 6,
        WrongType = 7,
        WrongLength = 8,
        WrongEncoding = 9,
        WrongValue = 10,
        NoCreation = 11,
        InconsistentValue = 12,
        ResourceUnavailable = 13,
        CommitFailed = 14,
        UndoFailed = 15,
        AuthorizationError = 16,
        NotWritable = 17,
        InconsistentName = 18
    }

    /// <summary>
    /// Raised for data that cannot be encoded or decoded.
    /// </summary>
    public class SnmpException : Exception
    {
        public SnmpException(string message)
            : base(message)
        {
        }

        public SnmpException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
