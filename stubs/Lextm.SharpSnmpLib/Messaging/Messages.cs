// Stand-in for Lextm.SharpSnmpLib.Messaging: ISnmpMessage, ResponseMessage, TrapV1Message,
// ErrorException and TimeoutException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Lextm.SharpSnmpLib.Messaging
{
    public interface ISnmpMessage
    {
        VersionCode Version { get; }

        byte[] ToBytes();
    }

    /// <summary>
    /// A GetResponse PDU as received by the manager calls.
    /// </summary>
    public sealed class ResponseMessage : ISnmpMessage
    {
        internal ResponseMessage(VersionCode version, OctetString community, Pdu pdu)
        {
            Version = version;
            Community = community;
            RequestId = pdu.RequestId;
            ErrorStatus = (ErrorCode)pdu.ErrorStatus;
            ErrorIndex = pdu.ErrorIndex;
            Variables = pdu.Variables;
        }

        public VersionCode Version { get; }

        public OctetString Community { get; }

        public int RequestId { get; }

        public ErrorCode ErrorStatus { get; }

        /// <summary>
        /// 1-based position of the variable in error; 0 when none.
        /// </summary>
        public int ErrorIndex { get; }

        public IList<Variable> Variables { get; }

        public byte[] ToBytes()
        {
            return MessageCodec.Encode(Version, Community, new Pdu
            {
                Type = SnmpType.ResponsePdu,
                RequestId = RequestId,
                ErrorStatus = (int)ErrorStatus,
                ErrorIndex = ErrorIndex,
                Variables = Variables
            });
        }
    }

    /// <summary>
    /// An SNMPv1 Trap-PDU (RFC 1157 section 4.1.6).
    /// </summary>
    public sealed class TrapV1Message : ISnmpMessage
    {
        public TrapV1Message(VersionCode version, IPAddress agent, OctetString community, ObjectIdentifier enterprise,
            GenericCode generic, int specific, uint time, IList<Variable> variables)
        {
            if (version != VersionCode.V1)
            {
                throw new ArgumentException("A Trap-PDU exists only in SNMP v1", nameof(version));
            }

            Version = version;
            AgentAddress = agent;
            Community = community;
            Enterprise = enterprise;
            Generic = generic;
            Specific = specific;
            TimeStamp = time;
            Variables = variables ?? new List<Variable>();
        }

        public VersionCode Version { get; }

        public IPAddress AgentAddress { get; }

        public OctetString Community { get; }

        public ObjectIdentifier Enterprise { get; }

        public GenericCode Generic { get; }

        public int Specific { get; }

        public uint TimeStamp { get; }

        public IList<Variable> Variables { get; }

        public byte[] ToBytes()
        {
            return Ber.Sequence((byte)SnmpType.Sequence,
                s => new Integer32((int)Version).AppendBytesTo(s),
                Community.AppendBytesTo,
                s =>
                {
                    var pdu = Ber.Sequence((byte)SnmpType.TrapV1Pdu,
                        Enterprise.AppendBytesTo,
                        p => new IP(AgentAddress.MapToIPv4().GetAddressBytes()).AppendBytesTo(p),
                        p => new Integer32((int)Generic).AppendBytesTo(p),
                        p => new Integer32(Specific).AppendBytesTo(p),
                        p => new TimeTicks(TimeStamp).AppendBytesTo(p),
                        p => MessageCodec.WriteVariables(p, Variables));
                    s.Write(pdu, 0, pdu.Length);
                });
        }

        /// <summary>
        /// Sends the trap as one UDP datagram; no answer is expected.
        /// </summary>
        public void Send(IPEndPoint receiver)
        {
            var bytes = ToBytes();
            using (var udp = new UdpClient(receiver.AddressFamily))
            {
                udp.Send(bytes, bytes.Length, receiver);
            }
        }
    }

    /// <summary>
    /// The agent answered with an error status; Body is its response.
    /// </summary>
    public class ErrorException : SnmpException
    {
        public ErrorException(string message, ISnmpMessage body)
            : base(message)
        {
            Body = body;
        }

        public ISnmpMessage Body { get; }
    }

    /// <summary>
    /// No answer came within the timeout. The message starts with this type's full name, by which
    /// callers (SnmpMib) recognise a timeout to retry.
    /// </summary>
    public class TimeoutException : SnmpException
    {
        public TimeoutException(IPEndPoint agent, int timeout)
            : base(string.Format("{0}: request to {1} timed out after {2} ms", typeof(TimeoutException).FullName, agent, timeout))
        {
            Agent = agent;
            Timeout = timeout;
        }

        public IPEndPoint Agent { get; }

        public int Timeout { get; }
    }
}
