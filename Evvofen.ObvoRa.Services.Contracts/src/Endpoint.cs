/*
 * Abstract base whose KnownType list lets the three derived endpoint types travel where an
 * Endpoint is declared.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    [KnownType(typeof(CobranetEndpoint))]
    [KnownType(typeof(RtpEndpoint))]
    [KnownType(typeof(DanteEndpoint))]
    public abstract class Endpoint : JsonSerializableDTO { }
}
