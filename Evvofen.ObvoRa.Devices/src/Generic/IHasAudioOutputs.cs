/*
 * An output device whose outputs are audio channels. They are listed through Channels and can also
 * be looked up by number through IHasOutputs.
 */
namespace Evvofen.ObvoRa.Devices.Generic
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using System.Collections.Generic;

    public interface IHasAudioOutputs<out TAudioOutput> : IHasOutputs<TAudioOutput>
        where TAudioOutput : IAudioOutputChannel
    {
        IEnumerable<TAudioOutput> Channels { get; }
    } // IHasAudioOutputs
}
