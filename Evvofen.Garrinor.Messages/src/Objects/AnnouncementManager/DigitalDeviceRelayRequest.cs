using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalDeviceRelayRequest : DelayedResponseGarrinorMessageBase<DigitalDeviceRelayRequestResponse>
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x0025; //37; 0x8025 for response.

        public RelayActionType ActionType { get; set; }

        public ushort ActionID { get; set; }

        public bool IsAllCall { get; set; }

        public IEnumerable<ushort> DeviceIDs { get; set; }

        public byte RelayNumber { get; set; }

        public TimeSpan PulseDuration { get; set; }

        public byte NodeIdOffset { get; set; }

        public override byte[] GetFields()
        {
            const int deviceIdMapLength = 32;
            var deviceIdMap = new byte[deviceIdMapLength];

            var fields = new List<byte> {(byte) ResponseBehavior, (byte) ActionType};
            fields.AddRange(BitConverter.GetBytes(ActionID));
            
            if (IsAllCall)
            {
                fields.Add(0xFF);

                //fill out the device id map with 0's for all call.
                for (var i = 0; i < deviceIdMapLength; i++)
                { fields.Add(0x00); }
            }
            else
            {
                // Here too the ids give up their high byte on the wire, so all ids must share this
                // offset.
                fields.Add(NodeIdOffset); //mask of the first 8 bits, this will be added back on the receiving end

                //fill out the device id map with 0's, we will flip the bits if it is in the device ID's list.
                for (int idx = 0; idx < deviceIdMapLength; idx++) 
                { deviceIdMap[idx] = 0x00; }

                //remove the first byte here, this shows the offset and is then added as part of the device map
                // the response will not currently contain the offset, you will have to add it back in when you process it.
                var ids = DeviceIDs.Select(a => a & 0xFF); 
                foreach (var deviceId in ids)
                {
                    int dIdx;
                    var bIdx = Math.DivRem(deviceId, 8, out dIdx);
                    deviceIdMap[bIdx] = (byte) (deviceIdMap[bIdx] | (byte)(0x1 << dIdx));
                }
                for (var i = 0; i < deviceIdMapLength; i++)
                { fields.Add(deviceIdMap[i]); }
            }

            fields.Add(RelayNumber);
            // The duration goes on the wire as milliseconds*10 cast to ushort, so anything over
            // about 6.5 seconds wraps; 250 ms is sent as 2500.
            fields.AddRange(BitConverter.GetBytes((ushort) (PulseDuration.TotalMilliseconds*10)));

            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // 39 bytes cover the 37-byte header and map, the relay number and the two-byte
            // duration.
            if (fields.Length >= 39)
            {
                ResponseBehavior = (ResponseBehaviors) fields[0];
                ActionType = (RelayActionType) fields[1];
                ActionID = BitConverter.ToUInt16(fields, 2);
                IsAllCall = fields[4] == 0xFF;

                var deviceIds = new List<ushort>();
                // Unlike the connection request, the map is decoded even when the offset is 0xFF,
                // so an all call returns ids based on 0xFF*256.
                for (var i = 0; i < 32; i++)
                {
                    var buffer = fields[(5 + i)];
                    for (var j = 0; j < 8; j++)
                    {
                        if ((buffer & (0x1 << j)) > 0)
                        { deviceIds.Add((ushort) ((fields[4]*256) + (8*i) + j)); }
                    }
                }
                DeviceIDs = deviceIds;

                RelayNumber = fields[37];
                // The duration is read as tenths of a millisecond, as GetFields sends it, so 2500
                // decodes as 250 ms.
                PulseDuration = TimeSpan.FromMilliseconds(BitConverter.ToUInt16(fields, 38)/10.0);
            }
        }
    }
}
