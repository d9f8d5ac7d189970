/*
 * An endpoint addressed by a channel number with an optional bundle and gain. The shorter
 * constructors chain to the three-argument one, passing null for each value they leave out.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public class CobranetEndpoint : Endpoint
    {
        public CobranetEndpoint(int channel)
            : this(channel, null, null)
        { }

        public CobranetEndpoint(int channel, int? bundle)
            : this(channel, bundle, null)
        {}

        public CobranetEndpoint(int channel, int? bundle, int? gain)
        {
            Channel = channel;
            Bundle = bundle;
            Gain = gain;
        }

        [DataMember]
        public int Channel { get; set; }

        [DataMember]
        public int? Bundle { get; set; }

        [DataMember]
        public int? Gain { get; set; }
    }
}
