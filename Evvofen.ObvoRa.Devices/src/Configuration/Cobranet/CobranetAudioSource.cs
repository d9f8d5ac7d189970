/*
 * Data-contract value that pairs an optional bundle number with an optional channel number; either
 * one may be null.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    [DataContract]
    public struct CobranetAudioSource
    {
        [DataMember]
        public int? Bundle { get; set; }
        [DataMember]
        public int? Channel { get; set; }
    }
}
