/*
 * Data contract for clock display and time synchronisation: display format flags, an NTP server
 * with boot-time and periodic sync, a POSIX timezone string with a location, and the device time
 * as seconds since the epoch. Every member is nullable, so unset fields stay null.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class Timesettings
    {
        [DataMember]
        public bool? Enable { get; set; }

        [DataMember]
        public int? Priority { get; set; }

        [DataMember]
        public bool? Use24HourTime { get; set; }

        [DataMember]
        public bool? ShowDate { get; set; }

        [DataMember]
        public bool? UseNTPOnBoot { get; set; }

        [DataMember]
        public string NTPServer { get; set; }

        [DataMember]
        public string PosixTimezone { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public bool? PeriodicallySyncWithNTPServer { get; set; }

        [DataMember]
        public int? NTPServerUpdatePeriod { get; set; }

        [DataMember]
        public int? SecondsSinceEpoch { get; set; }
    }
}
