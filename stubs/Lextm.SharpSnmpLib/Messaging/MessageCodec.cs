// Stand-in for Lextm.SharpSnmpLib: the v1/v2c message layout (RFC 1157, RFC 3416) shared by the
// manager calls, the agent pipeline and TrapV1Message.
using System.Collections.Generic;
using System.IO;

namespace Lextm.SharpSnmpLib.Messaging
{
    /// <summary>
    /// A request or response PDU. For GETBULK, ErrorStatus holds non-repeaters and ErrorIndex
    /// holds max-repetitions, as on the wire.
    /// </summary>
    internal sealed class Pdu
    {
        public SnmpType Type { get; set; }

        public int RequestId { get; set; }

        public int ErrorStatus { get; set; }

        public int ErrorIndex { get; set; }

        public IList<Variable> Variables { get; set; } = new List<Variable>();
    }

    internal static class MessageCodec
    {
        public static byte[] Encode(VersionCode version, OctetString community, Pdu pdu)
        {
            return Ber.Sequence((byte)SnmpType.Sequence,
                s => new Integer32((int)version).AppendBytesTo(s),
                community.AppendBytesTo,
                s => Write(s, Ber.Sequence((byte)pdu.Type,
                    p => new Integer32(pdu.RequestId).AppendBytesTo(p),
                    p => new Integer32(pdu.ErrorStatus).AppendBytesTo(p),
                    p => new Integer32(pdu.ErrorIndex).AppendBytesTo(p),
                    p => WriteVariables(p, pdu.Variables))));
        }

        public static void WriteVariables(Stream stream, IList<Variable> variables)
        {
            Write(stream, Ber.Sequence((byte)SnmpType.Sequence, s =>
            {
                foreach (var variable in variables)
                {
                    variable.AppendBytesTo(s);
                }
            }));
        }

        /// <summary>
        /// Decodes a v1/v2c message. A v3 message is recognised by its version only and comes
        /// back with a null PDU and community: v3 is not decoded (its requests are refused).
        /// A v1 trap comes back with its type and variables only.
        /// </summary>
        public static Pdu Decode(byte[] buffer, int count, out VersionCode version, out OctetString community)
        {
            var message = new BerReader(buffer, 0, count).ReadConstructed((byte)SnmpType.Sequence);
            var versionNumber = message.ReadInteger();
            community = null;
            if (versionNumber == (long)VersionCode.V3)
            {
                version = VersionCode.V3;
                return null;
            }

            if (versionNumber != (long)VersionCode.V1 && versionNumber != (long)VersionCode.V2)
            {
                throw new SnmpException("Unsupported SNMP version " + versionNumber);
            }

            version = (VersionCode)versionNumber;
            community = message.ReadData() as OctetString ?? throw new SnmpException("Community is not an OCTET STRING");

            var tag = message.Read(out var content);
            var body = new BerReader(content, 0, content.Length);
            var pdu = new Pdu { Type = (SnmpType)tag };
            switch (pdu.Type)
            {
                case SnmpType.GetRequestPdu:
                case SnmpType.GetNextRequestPdu:
                case SnmpType.SetRequestPdu:
                case SnmpType.ResponsePdu:
                case SnmpType.GetBulkRequestPdu:
                    pdu.RequestId = checked((int)body.ReadInteger());
                    pdu.ErrorStatus = checked((int)body.ReadInteger());
                    pdu.ErrorIndex = checked((int)body.ReadInteger());
                    break;
                case SnmpType.TrapV1Pdu:
                    body.ReadData(); // enterprise
                    body.ReadData(); // agent address
                    body.ReadInteger(); // generic trap
                    body.ReadInteger(); // specific trap
                    body.ReadData(); // time stamp
                    break;
                default:
                    throw new SnmpException(string.Format("Unsupported PDU type 0x{0:X2}", tag));
            }

            var list = body.ReadConstructed((byte)SnmpType.Sequence);
            while (!list.AtEnd)
            {
                var binding = list.ReadConstructed((byte)SnmpType.Sequence);
                var id = binding.ReadData() as ObjectIdentifier ?? throw new SnmpException("Variable name is not an OID");
                pdu.Variables.Add(new Variable(id, binding.ReadData()));
            }

            return pdu;
        }

        private static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
