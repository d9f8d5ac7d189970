/*
 * A Titan channel that implements IDuckableBgmListenerChannel twice, once with CobranetAudioSource
 * and once with IOutputChannel. Implementers must therefore provide both versions of every member
 * that uses the type argument. It also exposes TitanChannelObjects.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    using Evvofen.ObvoRa.Devices.Abstract;
    using Evvofen.ObvoRa.Devices.Configuration.Channels;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
    using Evvofen.ObvoRa.Devices.Interfaces;

    public interface ITitanChannel : IDuckableBgmListenerChannel<Configuration.Cobranet.CobranetAudioSource>, IDuckableBgmListenerChannel<IOutputChannel>
    {
        TitanChannelObjects ChannelObjects { get; }
    }
}
