using System;
using System.Collections.Generic;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects
{
    /// <summary>
    /// Sends raw XML to an end device under its own object ID.
    /// </summary>
    [Obsolete]
    public static class General
    {
        public const ushort ObjectID = 0x0ABC;

        public static class TransmitXml
        {
            public const ushort MessageID = 0x1;

            /// <summary>
            /// Send the XML message to the end device.
            /// </summary>
            /// <param name="ip">The IP address of the end device to send to.</param>
            /// <param name="xml">The XML to send.</param>
            /// <param name="synchContext">The synchronization context to respond on.</param>
            /// <returns>The response message from the end device.</returns>
            public static ResponseMessage Send(string ip, string xml, object synchContext)
            {
                // Null timeout and retries are passed through to the service talker.
                return Send (ip, xml, synchContext, null, null);
            }

            /// <summary>
            /// Send the XML message to the end device.
            /// </summary>
            /// <param name="ip">The IP address of the end device to send to.</param>
            /// <param name="xml">The XML to send.</param>
            /// <param name="synchContext">The synchronization context to respond on.</param>
            /// <param name="timeout">The message response timeout.</param>
            /// <param name="retries">The number of times to retry.</param>
            /// <returns>The response message from the end device.</returns>
            public static ResponseMessage Send(string ip, string xml, object synchContext, TimeSpan? timeout, int? retries)
            {
                // ASCII encoding turns any character outside 0-127 into '?'.
                byte[] xmlArray = System.Text.Encoding.ASCII.GetBytes(xml);

                List<byte> fields = new List<byte>();
                // A two-byte length prefix in host byte order. XML over 65535 bytes wraps this
                // length. For example, "<a/>" gives 04 00 then its 4 bytes.
                fields.AddRange(BitConverter.GetBytes((ushort)xmlArray.Length));
                fields.AddRange(xmlArray);

                return GarriNorServiceTalker.Instance.SendMessageWithRetries(ip,
                                                                          ObjectID,
                                                                          MessageID,
                                                                          fields.ToArray(),
                                                                          synchContext,
                                                                          timeout,
                                                                          retries);

            }
        }
    }
}
