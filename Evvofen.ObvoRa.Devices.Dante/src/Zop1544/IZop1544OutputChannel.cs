using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

namespace Evvofen.ObvoRa.Devices.Dante.Zop1544
{
    /// <summary>
    /// Amplifier output of a <see cref="Zop1544"/>: level, monitor, paging, emergency, delay,
    /// ambient, ducked BGM and EQ, as its nested Zop1544OutputChannel implements them.
    /// </summary>
    public interface IZop1544OutputChannel : IDanteChannel, IMonitorableChannel, IPagingChannel, IEmergencyChannel,
        IDelayableChannel, IAmbientChannel, IDuckableBgmListenerChannel, IEQChannel
    {
    }
}
