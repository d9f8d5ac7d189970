/*
 * Holds a serializable caller group pairing an id with caller id strings, a password and an
 * optional template id; every setter is private, so values come only from the constructor or from
 * deserialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Telephone
{
    [DataContract(Namespace = "http://contracts.example/")]
    public class CallerGroup
    {
        [DataMember]
        public int Id { get; private set; }

        [DataMember]
        public IEnumerable<string> CallerIds { get; private set; }
        [DataMember]
        public string Password { get; private set; }

        [DataMember]
        public int? TemplateId { get; private set; }

        /// <summary>
        /// Omitting templateId stores a null TemplateId.
        /// </summary>
        public CallerGroup(int callerGroupId, IEnumerable<string> callerIds, string password) : this(callerGroupId, callerIds, password, null) { }
        public CallerGroup(int callerGroupId, IEnumerable<string> callerIds, string password, int? templateId)
        {
            this.Id = callerGroupId;
            // The sequence reference is stored as passed, so later changes to a backing collection
            // show through CallerIds.
            this.CallerIds = callerIds;
            this.Password = password;
            this.TemplateId = templateId;
        }
    }
}
