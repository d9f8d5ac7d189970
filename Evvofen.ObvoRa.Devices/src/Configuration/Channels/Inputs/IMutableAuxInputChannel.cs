namespace Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs
{
    /// <summary>
    /// An aux input whose level can be set and which can also be muted.
    /// </summary>
    public interface IMutableAuxInputChannel : IAuxInputChannel, IMutable
    {
    }
}
