/*
 * The kind of client a controller connection registers as, given to InitializeClient; members
 * serialize by name.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.Controller
{
    [DataContract(Namespace = "http://paging-vendor.example/")]
    public enum ClientTypes
    {
        [EnumMember]
        MSG = 1,

        [EnumMember]
        Telephone = 2
    }
}
