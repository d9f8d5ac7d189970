/*
 * Builds and parses the request that asks the AudioController for audio network buses; the typed
 * base ties it to RequestAudioNetworkBusUsageResponse. The fields are a local bus byte, then a
 * count byte, then one byte per bus number.
 */
using Evvofen.Garrinor.Messages.Objects;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class RequestAudioNetworkBusUsage
                    : GarrinorMessageBase<RequestAudioNetworkBusUsageResponse>
    {
        public RequestAudioNetworkBusUsage()
        {
            this.AudioNetworkBusNumbers = new List<byte>();
        }

        /// <summary>
        /// Example: LocalAudioNetworkBus 3 with buses {5, 7} gives {3, 2, 5, 7}. A null list writes
        /// a count of 0.
        /// </summary>
        public override byte[] GetFields()
        {
            List<byte> list = new List<byte>();
            list.Add(this.LocalAudioNetworkBus);
            list.Add((byte)((this.AudioNetworkBusNumbers == null) ? 0 : this.AudioNetworkBusNumbers.Count));
            if (this.AudioNetworkBusNumbers != null)
            {
                list.AddRange(this.AudioNetworkBusNumbers);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Takes the local bus from index 0 and treats every byte after index 1 as a bus number, so
        /// the count byte is ignored. Empty input gives bus 0 and an empty list.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            this.LocalAudioNetworkBus = ((fields.Length == 0) ? (byte)0 : fields[0]);
            this.AudioNetworkBusNumbers = new List<byte>();
            this.AudioNetworkBusNumbers.AddRange(fields.Skip(2));
        }

        public byte LocalAudioNetworkBus { get; set; }

        public List<byte> AudioNetworkBusNumbers { get; private set; }

        public override ushort ObjectID
        {
            get { return (ushort)GarrinorObjectIDs.AudioController; }
        }

        public override ushort MessageID
        {
            get { return (ushort)AudioController.MessageID.RequestAudioNetworkBusUsage; }
        }
    }
}
