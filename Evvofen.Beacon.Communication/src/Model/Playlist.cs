/*
 * Element of the JSON list that GetPlaylistsAsync reads. HasText and HasDirection are plain bools,
 * so a field missing from the reply reads as false.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class Playlist
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
        [JsonProperty("HasText")]
        public bool HasText { get; set; }
        [JsonProperty("HasDirection")]
        public bool HasDirection { get; set; }
    }
}
