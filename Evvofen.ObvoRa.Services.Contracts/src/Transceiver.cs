/*
 * A transceiver given by an id and a channel count, with an optional bundle. The two-argument
 * constructor passes null for the bundle, and no value is range-checked.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class Transceiver
    {
        public Transceiver(int id, int channelCount)
            : this(id, channelCount, null) { }

        public Transceiver(int id, int channelCount, int? bundle)
        {
            Id = id;
            ChannelCount = channelCount;
            Bundle = bundle;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int? Bundle { get; set; }
        
        [DataMember]
        public int ChannelCount { get; set; }
    }
}
