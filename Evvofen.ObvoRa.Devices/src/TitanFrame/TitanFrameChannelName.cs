/*
 * Frame channels come in A/B pairs: channel n A is 2n−1 and channel n B is 2n. For example,
 * Channel3B is 6. Sixteen values cover channels 1 to 8.
 */
namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public enum TitanFrameChannelName
    {
        Channel1A = 1,
        Channel1B = 2,
        Channel2A = 3,
        Channel2B = 4,
        Channel3A = 5,
        Channel3B = 6,
        Channel4A = 7,
        Channel4B = 8,
        Channel5A = 9,
        Channel5B = 10,
        Channel6A = 11,
        Channel6B = 12,
        Channel7A = 13,
        Channel7B = 14,
        Channel8A = 15,
        Channel8B = 16,
    }
}
