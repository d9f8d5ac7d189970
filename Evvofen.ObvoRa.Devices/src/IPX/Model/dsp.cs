/*
 * Data contract wrapping a single member serialized as gains.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class dsp
    {
        [DataMember]
        public Gains gains { get; set; }
    }
}
