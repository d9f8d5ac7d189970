/*
 * An output device whose outputs are relay channels. They are enumerated through Relays and can
 * also be indexed by number.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using System.Collections.Generic;

    public interface IHasRelays<out TRelayOutput> : IHasOutputs<TRelayOutput>
        where TRelayOutput : IOutputChannel
    {
        IEnumerable<TRelayOutput> Relays { get; }
    } // IHasRelays
}
