using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// Login result; Token is null when not given.
    /// </summary>
    [DataContract]
    public class Authentication
    {
        /// <summary>
        /// Gets or sets the value for Authenticated.
        /// </summary>
        [DataMember]
        public bool? Authenticated { get; set; }

        /// <summary>
        /// Gets or sets the value for Token.
        /// </summary>
        [DataMember]
        public Guid? Token { get; set; }
    }
}
