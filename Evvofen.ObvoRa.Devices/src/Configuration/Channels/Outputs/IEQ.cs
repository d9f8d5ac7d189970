/*
 * Minimal contract for anything that can save its EQ asynchronously.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs
{
    public interface IEQ
    {
        Task SaveEQAsync();
    }
}
