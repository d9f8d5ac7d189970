/*
 * Describes a local sound card as two lists, recording devices and playback devices; KnownType
 * registers LocalAudioDevice so the serializer can handle the list elements.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    [KnownType(typeof(LocalAudioDevice))]
    public class LocalSoundCard
    {
        [DataMember]
        public List<LocalAudioDevice> RecordingDevices { get; set; }
        [DataMember]
        public List<LocalAudioDevice> PlaybackDevices { get; set; }
    }

    [DataContract]
    public class LocalAudioDevice
    {
        [DataMember]
        public string DeviceName { get; set; }
        /// <summary>
        /// The numeric audio properties are nullable, so an unset value is sent as null rather than
        /// as zero.
        /// </summary>
        [DataMember]
        public int? NumChannels { get; set; }
        [DataMember]
        public int? BitDepth { get; set; }
        [DataMember]
        public int? SampleRate { get; set; }
        [DataMember]
        public int? Total { get; set; }
    }
}
