/*
 * Kinds of announcement carried in service messages. Members travel by name, so renaming one
 * breaks the wire format. 0 is not a member, so an unset value has no contract name and cannot be
 * serialized.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public enum AnnouncementTypes
    {
        [EnumMember]
        Live = 1,

        [EnumMember]
        Delayed = 2,

        [EnumMember]
        Event = 3,

        [EnumMember]
        Intercom = 4,
		
		[EnumMember]
		Monitor = 5,

        [EnumMember]
        Prerecorded = 6
    }
}
