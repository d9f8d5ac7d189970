// Stand-in for Lextm.SharpSnmpLib.Messaging.Messenger: the manager calls Get and Set (v1/v2c,
// one request, one response, with timeout).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Lextm.SharpSnmpLib.Messaging
{
    public static class Messenger
    {
        private static readonly Random RequestIds = new Random();

        /// <summary>
        /// True: request ids are drawn from the whole Int32 range; false: from 1 to 32767, for
        /// devices that mishandle larger ids.
        /// </summary>
        public static bool UseFullRange { get; set; } = true;

        /// <summary>
        /// Sends a GetRequest and returns the response's variables.
        /// </summary>
        /// <exception cref="TimeoutException">No response within <paramref name="timeout"/> ms.</exception>
        /// <exception cref="ErrorException">The response carries an error status.</exception>
        public static IList<Variable> Get(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(SnmpType.GetRequestPdu, version, endpoint, community, variables, timeout);
        }

        /// <summary>
        /// Sends a SetRequest and returns the response's variables.
        /// </summary>
        public static IList<Variable> Set(VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            return Request(SnmpType.SetRequestPdu, version, endpoint, community, variables, timeout);
        }

        private static IList<Variable> Request(SnmpType type, VersionCode version, IPEndPoint endpoint, OctetString community, IList<Variable> variables, int timeout)
        {
            if (version == VersionCode.V3)
            {
                throw new NotSupportedException("SNMP v3 is not supported by this SharpSnmpLib stand-in");
            }

            int requestId;
            lock (RequestIds)
            {
                requestId = UseFullRange ? RequestIds.Next(int.MinValue, int.MaxValue) : RequestIds.Next(1, 32768);
            }

            var request = MessageCodec.Encode(version, community, new Pdu { Type = type, RequestId = requestId, Variables = variables });
            var deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            using (var socket = new Socket(endpoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
            {
                socket.Bind(new IPEndPoint(endpoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                socket.SendTo(request, endpoint);
                var buffer = new byte[65535];
                while (true)
                {
                    var remaining = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (remaining <= 0 || !socket.Poll(remaining * 1000, SelectMode.SelectRead))
                    {
                        throw new TimeoutException(endpoint, timeout);
                    }

                    EndPoint from = new IPEndPoint(endpoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0);
                    int count;
                    try
                    {
                        count = socket.ReceiveFrom(buffer, ref from);
                    }
                    catch (SocketException)
                    {
                        // An ICMP "port unreachable" surfaces here on some systems: keep waiting
                        // until the timeout, as for a lost datagram.
                        continue;
                    }

                    Pdu pdu;
                    VersionCode answerVersion;
                    OctetString answerCommunity;
                    try
                    {
                        pdu = MessageCodec.Decode(buffer, count, out answerVersion, out answerCommunity);
                    }
                    catch (SnmpException)
                    {
                        continue;
                    }
                    catch (OverflowException)
                    {
                        continue;
                    }

                    // Anything but the answer to this request (stray or late datagrams) is ignored.
                    if (pdu == null || pdu.Type != SnmpType.ResponsePdu || pdu.RequestId != requestId)
                    {
                        continue;
                    }

                    var response = new ResponseMessage(answerVersion, answerCommunity, pdu);
                    if (response.ErrorStatus != ErrorCode.NoError)
                    {
                        throw new ErrorException(string.Format("{0} answered with error {1} at index {2}", endpoint, response.ErrorStatus, response.ErrorIndex), response);
                    }

                    return response.Variables;
                }
            }
        }
    }
}
