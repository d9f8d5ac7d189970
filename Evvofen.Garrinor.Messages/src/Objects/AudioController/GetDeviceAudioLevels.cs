/*
 * Pairs an empty request (object 0x1100, message 278) with a response holding a map of level keys
 * to values. The response writes ResponseBase's bytes, a count byte, then one key byte and one
 * value byte per entry. Reading expects the count at index 1 and the pairs from index 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public class GetDeviceAudioLevels : EmptyGarrinorMessageBase<GetDeviceAudioLevlesResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 278; }
        }
    }

    public class GetDeviceAudioLevlesResponse : ResponseBase
    {
        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 33046; }
        }

        public Dictionary<int, int> AudioLevels { get; } = new Dictionary<int, int>();

        public override byte[] GetFields()
        {
            var results = new List<byte>();
            results.AddRange(base.GetFields());
            // The count, each key and each value are cast to byte, so anything above 255 keeps
            // only its low eight bits.
            results.Add((byte)AudioLevels.Count);
            foreach (var audioLevel in AudioLevels)
            {
                results.Add((byte) audioLevel.Key);
                results.Add((byte) audioLevel.Value);
            }

            return results.ToArray();
        }

        /// <summary>
        /// Layout: a base byte at 0, a count at 1, then key/value byte pairs from byte 2. Only the
        /// counted pairs are read.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >=2)
            {
                var totalLevelsToSet = fields[1];
                int index = 2;
                // If the array is shorter than count*2+2, no pairs are read at all. For example, a
                // count of 3 needs at least 8 bytes.
                if (fields.Length >= ((totalLevelsToSet*2) + 2))
                {
                    while (index < (totalLevelsToSet*2) + 2)
                    {
                        // The index expression is evaluated before the value, so starting at 2 the
                        // key is fields[2] and the value fields[3]. Existing keys are overwritten
                        // and the map is never cleared.
                        AudioLevels[fields[index++]] = fields[index++];
                    }
                }
            }
        }
    }
}
