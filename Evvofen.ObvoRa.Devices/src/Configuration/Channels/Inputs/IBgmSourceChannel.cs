using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Logging;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// Defines a contract for a background music (BGM) source that can route audio output to a specified destination.
    /// </summary>
    public interface IBgmSourceChannel<in TSource> : IInputChannel
    {
        /// <summary>
        /// Asynchronously routes the specified audio source to the given output destination.
        /// </summary>
        /// <param name="destination">The audio source to be sourced as the current input channel's BGM.</param>
        Task SourceBgmAudioAsync(TSource destination);
    }
}
