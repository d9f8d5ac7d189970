/*
 * An IPX channel that pairs its owning IPX with a synchronous SetPageFlag.
 */
namespace Evvofen.ObvoRa.Devices.IPX
{
    using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;

    public interface IIPXChannel : IBgmListenerChannel, IAudioOutputChannel, IOutputChannel, IPagingChannel
    {
        IPX Owner { get; }
        void SetPageFlag(int value);
    }
}
