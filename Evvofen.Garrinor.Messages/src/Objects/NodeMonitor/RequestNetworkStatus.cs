/*
 * Defines the network status query and its reply for object 0x0100. The query carries no payload
 * and defaults to delayed responses, so RespondAsRequested staggers each device's reply by its
 * device ID. The reply, message ID 0x8001, writes a status code byte first, then system type,
 * initialized flag, nibble-packed version and a length-prefixed ASCII name, and SetFields reads
 * those same offsets back.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    /// <summary>
    /// Devices answer this broadcast after a delay based on device ID by default, so replies from
    /// many devices are staggered.
    /// </summary>
    public sealed class RequestNetworkStatus : DelayedResponseGarrinorMessageBase<RequestNetworkStatusResponse>
    {
        public RequestNetworkStatus()
        {
            // Set here so staggering is the default; callers can change it afterwards, for example
            // to DoNotRespond.
            ResponseBehavior = ResponseBehaviors.DelayedResponse;
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x0001;

        public override void SetFields(byte[] fields)
        {
        }

        public override byte[] GetFields()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// Same layout as BroadcastNetworkConnectStatus, shifted one byte by the leading status code.
    /// </summary>
    public sealed class RequestNetworkStatusResponse : ResponseBase
    {
        public SystemTypes SystemType { get; set; }

        public bool HasBeenInitialized { get; set; }

        public Version SoftwareVersion { get; set; }

        public string ComputerName { get; set; }

        public override void SetFields(byte[] fields)
        {
            // The base parse runs before the length check, so a short payload still gets whatever
            // the base reads; the fields below start at offset 1, after the status byte.
            base.SetFields(fields);
            if (fields == null || fields.Length < 7)
                return;
            var sysType = BitConverter.ToUInt16(fields, 1);
            SystemType = (SystemTypes)sysType;
            HasBeenInitialized = (fields[3] != 0);
            var version = BitConverter.ToUInt16(fields, 4);
            if (version > 0)
            {
                // Each nibble is one component, so 0x1203 becomes version 1.2.0.3.
                SoftwareVersion = new Version(((version & 0xF000) >> 12), ((version & 0xF00) >> 8), ((version & 0xF0) >> 4), (version & 0xF));
            }
            var len = Math.Min((int)fields[6], fields.Length - 7);
            // Trailing NULs are trimmed, which tolerates fixed-width padded names.
            ComputerName = System.Text.Encoding.ASCII.GetString(fields, 7, len).TrimEnd('\0');
        }

        public override byte[] GetFields()
        {
            var bytes = new List<byte> { StatusCode };
            bytes.AddRange(BitConverter.GetBytes((ushort)SystemType));
            bytes.Add(HasBeenInitialized ? (byte)1 : (byte)0);
            var version = 0;
            if (SoftwareVersion != null)
            {
                version |= SoftwareVersion.Major << 12;
                version |= SoftwareVersion.Minor << 8;
                // Version reports an unset Build or Revision as -1, so each is clamped to 0; every
                // component must stay within 0 to 15 to fit its nibble.
                version |= Math.Max(0, SoftwareVersion.Build) << 4;
                version |= Math.Max(0, SoftwareVersion.Revision);
            }

            bytes.AddRange(BitConverter.GetBytes((ushort)version));
            bytes.Add((byte)ComputerName.Length);
            bytes.AddRange(System.Text.Encoding.ASCII.GetBytes(ComputerName));
            return bytes.ToArray();
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x8001;
    }
}
