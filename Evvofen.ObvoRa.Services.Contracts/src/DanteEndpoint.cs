using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    /// <summary>
    /// Dante audio network endpoint identified only by a channel number; it is listed as a known
    /// type on Endpoint so it can travel polymorphically.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/")]
    public class DanteEndpoint : Endpoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DanteEndpoint"/> class.
        /// </summary>
        /// <param name="channel">The channel number.</param>
        public DanteEndpoint(int channel)
        {
            Channel = channel;
        }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        [DataMember]
        public int Channel { get; set; }
    }
}
