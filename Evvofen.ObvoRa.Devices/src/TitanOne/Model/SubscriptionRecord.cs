using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Devices.TitanOne.Model
{
    /// <summary>
    /// A subscription made by POST /subscription; its Id deletes it again.
    /// </summary>
    [DataContract]
    public class SubscriptionRecord
    {
        [DataMember]
        public string Id { get; set; }
    }
}
