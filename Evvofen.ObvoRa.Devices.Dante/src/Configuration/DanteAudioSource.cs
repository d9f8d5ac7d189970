/*
 * Pairs a device name with a channel name to pick out one audio source.
 */
namespace Evvofen.ObvoRa.Devices.Dante.Configuration
{
    public struct DanteAudioSource
    {
        public string DeviceName { get; set; }
        public string ChannelName { get; set; }
    }
}
