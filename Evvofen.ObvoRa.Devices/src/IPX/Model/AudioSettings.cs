/*
 * Data contracts for an audio file list, where each entry carries a nullable ID and a path.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class AudioSettings
    {
        [DataMember]
        public List<AudioFile> Files { get; set; }
    }

    [DataContract]
    public class AudioFile
    {
        [DataMember]
        public int? ID { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
