/*
 * Request for object 0x1100, message 277, carrying a map of level keys to values. The payload is a
 * count byte followed by one key byte and one value byte per entry, and SetFields reads the same
 * layout from index 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public class SetDeviceAudioLevels : GarrinorMessageBase<GenericResponse>
    {
        public Dictionary<int, int> AudioLevels { get;  } = new Dictionary<int, int>();

        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 277; }
        }

        public override void SetFields(byte[] fields)
        {
            if (fields.Length > 0)
            {
                var totalLevelsToSet = fields[0];
                int index = 1;
                // Input shorter than count*2+1 reads nothing. For example, a count of 2 needs at
                // least 5 bytes.
                if (fields.Length >= ((totalLevelsToSet * 2) + 1))
                {
                    while (index < (totalLevelsToSet * 2) + 1)
                    {
                        // The key is read before the value, so {2, 5, 10, 6, 20} adds 5→10 and
                        // 6→20. The map is not cleared first.
                        AudioLevels[fields[index++]] = fields[index++];
                    }
                }
            }
        }

        public override byte[] GetFields()
        {
            var results = new List<byte>();
           
            results.Add((byte)AudioLevels.Count);
            foreach (var audioLevel in AudioLevels)
            {
                results.Add((byte)audioLevel.Key);
                results.Add((byte)audioLevel.Value);
            }

            return results.ToArray();
        }
    }
}
