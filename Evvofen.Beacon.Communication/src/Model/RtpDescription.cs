/*
 * Stream description nested in AudioRoute and InitiatePlaylistMessage, with wire names fixed by
 * JsonProperty, including Ip_Address.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class RtpDescription
    {
        [JsonProperty("Ip_Address")]
        public string IpAddress { get; set; }
        [JsonProperty("Port")]
        public int? Port { get; set; }
        [JsonProperty("Codec")]
        public string Codec { get; set; }
        [JsonProperty("MediaOnly")]
        public bool? MediaOnly { get; set; }
    }
}
