using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs.Generic;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;

namespace Evvofen.ObvoRa.Devices.Zop1544C
{
    public partial class Zop1544C
    {
        /// <summary>
        /// The public face of a Zop1544C output channel: what its private implementation offers
        /// callers through Channels and the indexer.
        /// </summary>
        public interface IZop1544COutputChannel : IAudioOutputChannel, IBgmListenerChannel<IAuxInputChannel>,
            IBgmListenerChannel<CobranetAudioSource>, IAmbientChannel, IDuckableBgmListenerChannel, IEQChannel,
            IMonitorableChannel<CobranetAudioSource>, IPagingChannel, IEmergencyChannel, IDelayableChannel
        {
        }
    }
}
