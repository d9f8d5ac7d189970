/*
 * Top-level configuration contract that groups one object per settings section. Because the
 * lowercase property names are the serialized names, they must match the data's keys exactly. A
 * section absent from the data is left null, so callers check each section before using it.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class config
    {
        [DataMember]
        public Deviceinfo deviceinfo { get; set; }

        [DataMember]
        public Networkinfo networkinfo { get; set; }

        [DataMember]
        public Relaysettings relaysettings { get; set; }

        [DataMember]
        public Timesettings timesettings { get; set; }

        [DataMember]
        public Sipcallmanagersettings sipcallmanagersettings { get; set; }

        [DataMember]
        public Rtpsettings rtpsettings { get; set; }

        [DataMember]
        public Multicastsettings multicastsettings { get; set; }

        [DataMember]
        public Sensorsettings sensorsettings { get; set; }

        [DataMember]
        public Packetcapture packetcapture { get; set; }

        [DataMember]
        public Informacast informacast { get; set; }

        [DataMember]
        public Gck gck { get; set; }

        [DataMember]
        public Saannounce saannounce { get; set; }

        [DataMember]
        public Provisioning provisioning { get; set; }

        [DataMember]
        public Remotelogging remotelogging { get; set; }
    }
}
