/*
 * One entry of the JSON list that GetCurrentFaultsAsync reads from /api/CurrentFault.
 */
using Newtonsoft.Json;

namespace Evvofen.Beacon.Communication.Model
{
    public class FaultRecord
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
