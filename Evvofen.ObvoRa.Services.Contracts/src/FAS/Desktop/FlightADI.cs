/*
 * Declares a data contract enum with two members, Arrival and Departure.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts.FAS.Desktop
{
    [DataContract(Namespace="http://vendor.example/")]
    public enum FlightADI
    {
        [EnumMember]
        Arrival,
        [EnumMember]
        Departure,
    }
}
