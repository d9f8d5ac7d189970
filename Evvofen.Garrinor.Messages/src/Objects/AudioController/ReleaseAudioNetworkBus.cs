/*
 * Request for object 0x1100, message 5, carrying one local bus byte and a list of bus-number
 * bytes. GetFields writes the local byte, a count byte, then the list. SetFields reads byte 0,
 * skips the count at byte 1 and takes all remaining bytes as the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class ReleaseAudioNetworkBus : GarrinorMessageBase<GenericResponse>
    {
        /// <summary>
        /// Local Audio network bus bit fields for LBM (to be ornated in binary?)
        /// </summary>
        public byte LocalAudioNetworkBus { get; set; }

        /// <summary>
        /// Audio bus bit fields for BCNM (local master only?)
        /// </summary>
        public List<byte> AudioNetworkBusNumbers { get; private set; }

        public ReleaseAudioNetworkBus()
        {
            AudioNetworkBusNumbers = new List<byte>();
        }

        public override byte[] GetFields()
        {
            var results = new List<byte>();
            results.Add(LocalAudioNetworkBus);
            // The count is cast to byte, so a list of 256 entries is written with a count of 0.
            results.Add((byte)(AudioNetworkBusNumbers?.Count ?? 0));
            if (AudioNetworkBusNumbers != null)
            {
                results.AddRange(AudioNetworkBusNumbers);
            }

            return results.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            // Empty input gives 0 and an empty list; a null array throws.
            LocalAudioNetworkBus = (fields.Length == 0) ? (byte)0 : fields[0];
            // The list is replaced rather than appended to, so earlier entries are dropped.
            AudioNetworkBusNumbers = new List<byte>();
            AudioNetworkBusNumbers.AddRange(fields.Skip(2));
        }

        public override ushort ObjectID
        {
            get { return 0x1100; } // 4352
        }

        public override ushort MessageID
        {
            get { return 0x5; }
        }
    }
}
