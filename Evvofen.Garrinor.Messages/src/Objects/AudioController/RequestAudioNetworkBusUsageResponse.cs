/*
 * Holds the AudioController's reply to a bus usage request. Its MessageID is the request ID ORed
 * with ResponseBase.ResponseFlag, and its fields are the base fields followed by local bus, count
 * and bus numbers.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class RequestAudioNetworkBusUsageResponse : ResponseBase
    {
        public RequestAudioNetworkBusUsageResponse()
        {
            this.AudioNetworkBusNumbers = new List<byte>();
        }

        /// <summary>
        /// If base.GetFields returns one byte b, then LocalBus 2 with buses {4} gives {b, 2, 1, 4}.
        /// </summary>
        public override byte[] GetFields()
        {
            List<byte> list = new List<byte>();
            list.AddRange(base.GetFields());
            list.Add(this.LocalBus);
            list.Add((byte)this.AudioNetworkBusNumbers.Count);
            list.AddRange(this.AudioNetworkBusNumbers);
            return list.ToArray();
        }

        /// <summary>
        /// The offsets assume the base fields take exactly one leading byte: LocalBus is at index
        /// 1, the count at index 2 is ignored, and buses start at index 3. Null fields leave both
        /// values unchanged.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields != null)
            {
                this.LocalBus = ((fields.Length > 1) ? fields[1] : ((byte)0));
                this.AudioNetworkBusNumbers = fields.Skip(3).ToList<byte>();
            }
        }

        public byte LocalBus { get; set; }

        public List<byte> AudioNetworkBusNumbers { get; private set; }

        public override ushort ObjectID
        {
            get { return (ushort)GarrinorObjectIDs.AudioController; }
        }

        public override ushort MessageID
        {
            get { return (ushort)((ushort)AudioController.MessageID.RequestAudioNetworkBusUsage | ResponseBase.ResponseFlag); }
        }
    }
}
