/*
 * Audio output channel with a delay in milliseconds, offered as a property and as async get and
 * set.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    public interface IDelayableChannel : IAudioOutputChannel
    {
        int DelayMs { get; set; }

        Task SetDelayAsync(int delayMs);

        Task<int> GetDelayMsAsync();
    }
}
