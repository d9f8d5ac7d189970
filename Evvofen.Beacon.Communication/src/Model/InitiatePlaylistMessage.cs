/*
 * Body that InitiatePlaylistAsync posts to /api/InitiatePlaylist. Id is nullable and the other
 * fields are reference types, so any field left unset is null; RtpSource nests the same
 * RtpDescription type that AudioRoute uses.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class InitiatePlaylistMessage
    {
        [JsonProperty("Id")]
        public int? Id { get; set; }
        [JsonProperty("Text")]
        public string Text { get; set; }
        [JsonProperty("Direction")]
        public string Direction { get; set; }
        [JsonProperty("AudioVisual")]
        public string AudioVisual { get; set; }
        [JsonProperty("AudioType")]
        public string AudioType { get; set; }
        [JsonProperty("AudioTransport")]
        public string AudioTransport { get; set; }
        [JsonProperty("RtpSource")]
        public RtpDescription RtpSource { get; set; }
    }
}
