/*
 * Data contracts for sensor input settings. Sensorsettings holds a list of Sensor entries plus one
 * activation delay shared by them, and each Sensor describes what a trigger does, such as pulsing
 * the relay, playing audio or dialling an extension.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class Sensorsettings
    {
        [DataMember]
        public List<Sensor> Sensors { get; set; }

        [DataMember]
        public int? SensorActivationDelay { get; set; }
    }

    [DataContract]
    public class Sensor
    {
        [DataMember]
        public int? TriggerType { get; set; }

        [DataMember]
        public bool? LevelTrigger { get; set; }

        [DataMember]
        public bool? ActivateRelay { get; set; }

        [DataMember]
        public int? RelayPulseDuration { get; set; }

        [DataMember]
        public bool? PlayLocalAudio { get; set; }

        [DataMember]
        public bool? MakeCallToExtension { get; set; }

        /// <summary>
        /// The extension is held as int? here, while DialOutID is a string.
        /// </summary>
        [DataMember]
        public int? DialOutExtension { get; set; }

        [DataMember]
        public string DialOutID { get; set; }

        [DataMember]
        public int? RepeatSensorMessage { get; set; }

        [DataMember]
        public string AudioFile { get; set; }
    }
}
