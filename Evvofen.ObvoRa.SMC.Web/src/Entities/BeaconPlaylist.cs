/*
 * Playlist descriptor for clients: an integer Id, description text, and two flags telling whether
 * the playlist has direction and text.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class BeaconPlaylist
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public bool HasDirection { get; set; }
        [DataMember]
        public bool HasText { get; set; }
    }
}
