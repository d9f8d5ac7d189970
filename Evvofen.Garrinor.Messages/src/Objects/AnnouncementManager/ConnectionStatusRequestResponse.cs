/*
 * Reply to ConnectionStatusRequest (object 0x1000, message 0x8022). It carries the transceiver's
 * connection details as a fixed tail after the ResponseBase fields, with the transceiver byte
 * packed as in the request.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Evvofen.Garrinor;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class ConnectionStatusRequestResponse : ResponseBase
    {
        public ConnectionStatusRequest.TransceiverMode Mode { get; set; }

        public byte TransceiverNumber { get; set; }

        public ushort ConnectionID { get; set; }

        public ushort DeviceID { get; set; }

        public ushort BundleOrGroupNumber { get; set; }

        public byte CobranetChannel { get; set; }

        public byte IONumber { get; set; }

        public TimeSpan TimeLimit { get; set; }

        public MuteFlags MuteFlags { get; set; }
     

        public override byte[] GetFields()
        {
            var fields = new List<byte>();
            fields.AddRange(base.GetFields());

            // Same packing as ConnectionStatusRequest: receivers add 15, transmitters are sent as
            // is.
            fields.Add((byte)((Mode == ConnectionStatusRequest.TransceiverMode.Receiver ? TransceiverNumber + 15 : TransceiverNumber)));

            fields.AddRange(BitConverter.GetBytes(ConnectionID));
            fields.AddRange(BitConverter.GetBytes(DeviceID));
            fields.AddRange(BitConverter.GetBytes(BundleOrGroupNumber));
            fields.Add(CobranetChannel);
            fields.Add(IONumber);
            // TimeLimit goes out as whole seconds in two bytes, so any fraction of a second is
            // dropped.
            fields.AddRange(BitConverter.GetBytes((ushort)TimeLimit.TotalSeconds));
            fields.Add((byte)this.MuteFlags);

            return fields.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);

            // Reads fixed offsets from byte 1 on: transceiver byte, ConnectionID 2–3, DeviceID
            // 4–5, BundleOrGroupNumber 6–7, CobranetChannel 8, IONumber 9, time limit 10–11 and
            // MuteFlags 12. A payload under 13 bytes leaves all of these properties unchanged.
            if (fields.Length >= 13)
            {
                Mode = (ConnectionStatusRequest.TransceiverMode)(fields[1] > 15 ? 0 : 1);
                TransceiverNumber = (byte)(fields[1] > 15 ? fields[1] - 15 : fields[1]);
                ConnectionID = BitConverter.ToUInt16(fields, 2);
                DeviceID = BitConverter.ToUInt16(fields, 4);
                BundleOrGroupNumber = BitConverter.ToUInt16(fields, 6);
                CobranetChannel = fields[8];
                IONumber = fields[9];
                TimeLimit = TimeSpan.FromSeconds(BitConverter.ToUInt16(fields, 10));
                this.MuteFlags = (MuteFlags)fields[12];
            }
        }

        public override ushort ObjectID { get { return 0x1000; } }

        public override ushort MessageID { get { return 0x8022; } }

    }
}
