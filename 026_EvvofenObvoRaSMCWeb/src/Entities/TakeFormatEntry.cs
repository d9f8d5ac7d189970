using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    /// <summary>
    /// Holds a bit rate, a frequency and subdirectory names.
    /// </summary>
    [DataContract]
    public class TakeFormatEntry
    {
        public int BitRate { get; set; }
        public int Frequency { get; set; }
        public string[] Subdirectories { get; set; }
    }
}
