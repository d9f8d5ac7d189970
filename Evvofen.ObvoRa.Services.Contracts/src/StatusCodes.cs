/*
 * Result codes for service replies. NoError is 0, so an unset value reads as NoError. Members
 * serialize by name, so renaming one changes the wire format.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public enum StatusCodes
    {
        [EnumMember]
        NoError = 0,

        [EnumMember]
        Error = 1,

        [EnumMember]
        Completed = 2,

        [EnumMember]
        InProgress = 3
    }
}
