/*
 * Channels are numbered from 1, so the default value 0 names no channel.
 */
namespace Evvofen.ObvoRa.Devices.Dna7800
{
    public enum ChannelName
    {
        Channel1A = 1,
        Channel1B = 2,
        Channel2A = 3,
        Channel2B = 4
    }
}
