/*
 * Bit rate and frequency plus subdirectory names; ApplicationSettings.TelephoneFormats holds a
 * list of these.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class TakeFormatEntry
    {
        [DataMember] public int BitRate { get; set; }
        [DataMember] public int Frequency { get; set; }
        [DataMember] public string[] Subdirectories { get; set; }
    }
}
