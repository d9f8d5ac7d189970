/*
 * Body that ApplySettingsAsync posts to /api/ApplySettings, with each wire name pinned by
 * JsonProperty. The levels are nullable, so an unset level stays null instead of zero.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class ApplySettingsMessage
    {
        [JsonProperty("Name")]
        public string Name { get; set; }
        [JsonProperty("VideoLevel")]
        public int? VideoLevel { get; set; }
        [JsonProperty("BgmLevel")]
        public int? BgmLevel { get; set; }
        [JsonProperty("PagingLevel")]
        public int? PagingLevel { get; set; }
        [JsonProperty("EmergencyLevel")]
        public int? EmergencyLevel { get; set; }
        [JsonProperty("RtpCodec")]
        public string RtpCodec { get; set; }
    }
}
