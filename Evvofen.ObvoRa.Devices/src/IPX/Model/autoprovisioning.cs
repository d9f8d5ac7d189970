using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    /// <summary>
    /// The class name doubles as the data contract name, so renaming it changes the serialized
    /// name. Every member is nullable, so a value missing from the data stays null rather than
    /// false or zero.
    /// </summary>
    [DataContract]
    public class autoprovisioning
    {
        /// <summary>
        ///     Autoprovisioning Status.
        /// </summary>
        [DataMember]
        public bool? Enable { get; set; }

        /// <summary>
        ///     Hostname or IP Address of the TFTP or FTP server from which the file will be downloaded.
        /// </summary>
        [DataMember]
        public string Server { get; set; }

        /// <summary>
        ///     Path or filename of the auto provisioning file.
        /// </summary>
        [DataMember]
        public string Filename { get; set; }

        /// <summary>
        ///     1= Use TFTP, 0= Use FTP.
        /// </summary>
        [DataMember]
        public bool? UseTFTP { get; set; }

        /// <summary>
        ///     0= Disable, 1= Daily, 2= Weekly, 3= Monthly.
        /// </summary>
        [DataMember]
        public int? Autoupdate { get; set; }

        /// <summary>
        ///     Time of the day for auto provisioning to occur.  Only valid to configure if the UpdateDuration is set to rule based
        ///     auto provision.
        /// </summary>
        [DataMember]
        public string AutoprovisionTime { get; set; }

        /// <summary>
        ///     Idle Mode.
        /// </summary>
        [DataMember]
        public bool? AutoprovisionWhenIdle { get; set; }
    }
}
