/*
 * Serializable settings object that carries configuration to clients: directory paths, telephone
 * take formats, user permissions, sound card mode, feature switches and limits. Only members
 * marked DataMember are serialized, and the class holds no logic, so each value is exactly what
 * the code filling it assigns.
 */
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class ApplicationSettings
    {
        [DataMember]
        public string EntryCodeRanges { get; set; }
        [DataMember]
        public IList<TakeFormatEntry> TelephoneFormats { get; set; }
        [DataMember]
        public string WebAppRelativeRoot { get; set; }
        [DataMember]
        public bool Use16GroupBundles { get; set; }
        [DataMember]
        public string MessagesDirectory { get; set; }
        [DataMember]
        public bool IsGuiRestricted { get; set; }
        [DataMember]
        public SoundcardTypes SoundcardMode { get; set; }
        [DataMember]
        public bool RequireSystemNumberUniqueness { get; set; }
        [DataMember]
        public UserPermissions Permissions { get; set; }
        [DataMember]
        public string ImageRootRelative { get; set; }
        [DataMember]
        public string SystemType { get; set; }
        /// <summary>
        /// Nullable, so a missing maximum is sent as null rather than as zero.
        /// </summary>
        [DataMember]
        public int? MaxExtensionCount { get; set; }
        [DataMember]
        public bool SIPCanDialSelf { get; set; }
        [DataMember]
        public string TechSupport { get; set; }
        [DataMember]
        public string Readme { get; set; }
        /// <summary>
        /// A byte, so only values 0 through 255 can be carried.
        /// </summary>
        [DataMember]
        public byte NumberingScheme { get; set; }
        [DataMember]
        public bool Is1200 { get; set; }
    }
}
