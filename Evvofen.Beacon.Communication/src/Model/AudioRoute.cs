/*
 * Body that CreateRouteAsync posts to /audio/route. Unlike the /api models it uses snake_case wire
 * names, and it nests an RtpDescription for the source.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class AudioRoute
    {
        [JsonProperty("rtp_source")]
        public RtpDescription RtpSource { get; set; }
        [JsonProperty("destination_device")]
        public string DestinationDevice { get; set; }
        [JsonProperty("audio_level")]
        public string AudioLevel { get; set; }
        [JsonProperty("audio_level_scalar")]
        public int? AudioLevelScalar { get; set; }
    }
}
