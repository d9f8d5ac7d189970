/*
 * Node status broadcast for object 0x0100, message 0x0002, expecting no reply. The layout is a
 * two-byte system type, one initialized byte, a two-byte packed version, one length byte and then
 * the ASCII computer name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public sealed class BroadcastNetworkConnectStatus : GarrinorMessageBase<NoResponse>
    {
        public SystemTypes SystemType { get; set; }

        public bool HasBeenInitialized { get; set; }

        public Version SoftwareVersion { get; set; }

        public string ComputerName { get; set; }

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(BitConverter.GetBytes((ushort)SystemType));
            fields.Add(HasBeenInitialized ? (byte)1 : (byte)0);
            var version = 0;
            if (SoftwareVersion != null)
            {
                version |= SoftwareVersion.Major << 12;
                version |= SoftwareVersion.Minor << 8;
                version |= Math.Max(SoftwareVersion.Build, 0) << 4;
                version |= Math.Max(SoftwareVersion.Revision, 0);
            }

            fields.AddRange(BitConverter.GetBytes((ushort)version));
            fields.Add((byte)ComputerName.Length);
            fields.AddRange(Encoding.ASCII.GetBytes(ComputerName));
            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // Fewer than six bytes leaves every property unchanged.
            if (fields == null || fields.Length < 6)
                return;
            SystemType = (SystemTypes)BitConverter.ToUInt16(fields, 0);
            HasBeenInitialized = (fields[2] != 0);
            var version = BitConverter.ToUInt16(fields, 3);
            // A packed value of 0 leaves SoftwareVersion as it was rather than setting it to
            // 0.0.0.0.
            if (version != 0)
            {
                SoftwareVersion = new Version(((version & 0xF000) >> 12), ((version & 0xF00) >> 8), ((version & 0xF0) >> 4), (version & 0xF));
            }
            // The name length is capped by the bytes present: a length byte of 10 with only 4 name
            // bytes reads 4.
            var len = Math.Min((int)fields[5], fields.Length - 6);
            ComputerName = System.Text.Encoding.ASCII.GetString(fields, 6, len);
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x0002;
    }
}
