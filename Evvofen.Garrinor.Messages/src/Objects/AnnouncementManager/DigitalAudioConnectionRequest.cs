/*
 * Builds and parses the payload of a digital audio connection request, object 0x1000, message
 * 0x0021. GetFields writes a fixed 45-byte block: behavior, connection type, connection ID, a node
 * byte, a 32-byte device bitmap, channel, bundle or port, payload, IO number, time limit and mute
 * flags. After that block it can add length-prefixed ASCII text and then a four-byte address and
 * port. SetFields reads the same layout back into the properties, and its offsets are fixed to
 * what GetFields produces, so the two methods must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalAudioConnectionRequest : DelayedResponseGarrinorMessageBase<DigitalAudioConnectionRequestResponse>
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x0021; //33; 0x8021 for response.

        public DigitalAudioConnectionTypes ConnectionType { get; set; }

        public ushort ConnectionID { get; set; }

        public bool IsAllCall { get; set; }

        public IEnumerable<ushort> DeviceIDs { get; set; }

        public byte ChannelNumber { get; set; }

        public ushort BundleOrPortNumber { get; set; }

        public byte CobranetChannelOrRtpPayload { get; set; }

        public byte IONumber { get; set; }

        public TimeSpan TimeLimit { get; set; }

        public MuteFlags MuteFlags { get; set; }

        public string AnnouncementText { get; set; }

        public bool UseAlternateIP { get; set; }

        public string AlternateIP { get; set; }

        public ushort AlternatePort { get; set; }

        public byte NodeIdOffset { get; set; }

        public override byte[] GetFields()
        {
            // 32 bytes give 256 bits, one for each possible low byte of a device ID.
            const int deviceIdMapLength = 32;
            var deviceIdMap = new byte[deviceIdMapLength];

            var fields = new List<byte>();
            fields.Add((byte) ResponseBehavior);
            fields.Add((byte) ConnectionType);
            fields.AddRange(BitConverter.GetBytes(ConnectionID));

            if (IsAllCall)
            {
                // 0xFF in byte 4 marks all-call, and SetFields tests for exactly this value, so a
                // NodeIdOffset of 0xFF would also read back as all-call.
                fields.Add(0xFF);

                //fill out the device id map with 0's for all call.
                for (var i = 0; i < deviceIdMapLength; i++)
                { fields.Add(0x00); }
            }
            else
            {
                fields.Add(NodeIdOffset);

                //fill out the device id map with 0's, we will flip the bits if it is in the device ID's list.
                for (int idx = 0; idx < deviceIdMapLength; idx++)
                { deviceIdMap[idx] = 0x00; }

                //remove the first byte here, this shows the offset and is then added as part of the device map
                // the response will not currently contain the offset, you will have to add it back in when you process it.
                var ids = DeviceIDs.Select(a => a & 0xFF);
                // Each ID sets bit ID%8 of byte ID/8. For example, ID 0x0305 keeps 0x05 and sets
                // bit 5 of byte 0. Only the low byte is kept, and SetFields adds NodeIdOffset*256
                // back, so an ID survives a round trip only when its high byte equals
                // NodeIdOffset. Duplicate IDs set the same bit once.
                foreach (var deviceId in ids)
                {
                    int dIdx;
                    var bIdx = Math.DivRem(deviceId, 8, out dIdx);
                    deviceIdMap[bIdx] = (byte)(deviceIdMap[bIdx] | (byte)(0x1 << dIdx));
                }
                for (var i = 0; i < deviceIdMapLength; i++)
                { fields.Add(deviceIdMap[i]); }
            }

            fields.Add(ChannelNumber);
            // With an alternate address, the bundle/port slot becomes 0xFFFF, which SetFields uses
            // to detect that case; the real port is written at the end.
            if (UseAlternateIP)
            { fields.Add(0xFF); fields.Add(0xFF);  }
            else
            { fields.AddRange(BitConverter.GetBytes(BundleOrPortNumber));}
            fields.Add(CobranetChannelOrRtpPayload);
            fields.Add(IONumber);
            // Sent as whole seconds with the fraction dropped, so 90.7 s becomes 90.
            fields.AddRange(BitConverter.GetBytes((ushort)TimeLimit.TotalSeconds));
            fields.Add((byte)MuteFlags);

            // Empty or whitespace-only text writes nothing, not even a zero length, which is why
            // SetFields has to detect a missing length field. The length prefix is the string's
            // character count.
            if (!string.IsNullOrWhiteSpace(AnnouncementText))
            {
                fields.AddRange(BitConverter.GetBytes((ushort)(AnnouncementText.Length)));
                fields.AddRange(Encoding.ASCII.GetBytes(AnnouncementText));
            }

            if (UseAlternateIP)
            {
                IPAddress parsedIP;
                // An address that fails to parse is sent as four zero bytes, which keeps the port
                // at its fixed position.
                if (IPAddress.TryParse(AlternateIP, out parsedIP))
                { fields.AddRange(parsedIP.GetAddressBytes()); }
                else
                {
                    fields.Add(0);
                    fields.Add(0);
                    fields.Add(0);
                    fields.Add(0);
                }
                fields.AddRange(BitConverter.GetBytes(AlternatePort));
            }

            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // A shorter buffer is ignored and leaves every property as it was; 45 is the size of
            // the fixed block.
            if (fields.Length < 45)
            { return; }

            ResponseBehavior = (ResponseBehaviors) fields[0];
            ConnectionType = (DigitalAudioConnectionTypes) fields[1];
            ConnectionID = BitConverter.ToUInt16(fields, 2);
            IsAllCall = fields[4] == 0xFF;

            var deviceIds = new List<ushort>();
            if (!IsAllCall)
            {
                // Rebuilds each ID from byte 4 as the high byte plus the bit position. For
                // example, bit 5 of map byte 2 with offset 3 gives 3*256+16+5 = 789. For all-call
                // the map is not read and DeviceIDs is empty.
                for (var i = 0; i < 32; i++)
                {
                    var buffer = fields[(5 + i)];
                    for (var j = 0; j < 8; j++)
                    {
                        if ((buffer & (0x1 << j)) > 0)
                        { deviceIds.Add((ushort)((fields[4] * 256) + (8 * i) + j)); }
                    }
                }
            }

            DeviceIDs = deviceIds;

            ChannelNumber = fields[37];
            BundleOrPortNumber = BitConverter.ToUInt16(fields, 38);
            // This only ever sets UseAlternateIP to true; any other value leaves the earlier
            // setting in place.
            if (BundleOrPortNumber == 0xFFFF) //AltIP aka MulticastAddress/Port
            { UseAlternateIP = true; }
            CobranetChannelOrRtpPayload = fields[40];
            IONumber = fields[41];
            TimeLimit = TimeSpan.FromSeconds(BitConverter.ToUInt16(fields, 42));
            MuteFlags = (MuteFlags) fields[44];
            // With an alternate address and no text, the 4 address bytes and 2 port bytes follow
            // the mute byte directly.
            var noTextAltIP = BundleOrPortNumber == 0xFFFF && fields.Length == 45 + 6;
            ushort ancLength = 0;
            // The length is read only when at least two bytes follow the fixed block. Text is
            // taken only when the whole declared length is present; otherwise AnnouncementText
            // keeps its earlier value.
            if (fields.Length > 46 && !noTextAltIP)
            {
                ancLength = BitConverter.ToUInt16(fields, 45);
                if (fields.Length >= (47 + ancLength))
                {
                    AnnouncementText = Encoding.ASCII.GetString(fields, 47, ancLength);
                }
            }

            // Without any text, the address is looked for at offset 45, where GetFields writes it.
            var idx = noTextAltIP ? 45 : 47 + ancLength;
            // Example with text "Hi": the length is at 45–46, the text at 47–48, the address at
            // 49–52 and the port at 53–54. So idx is 49 and 55 bytes are needed.
            if (fields.Length >= idx + 6)
            {
                IPAddress parsedIP;
                // Only four bytes are read, so the address is rebuilt in IPv4 dotted form.
                if (IPAddress.TryParse($"{fields[idx]}.{fields[idx + 1]}.{fields[idx + 2]}.{fields[idx + 3]}", out parsedIP))
                { AlternateIP = parsedIP.ToString(); }
                AlternatePort = BitConverter.ToUInt16(fields, idx + 4);
            }
        }
    }
}
