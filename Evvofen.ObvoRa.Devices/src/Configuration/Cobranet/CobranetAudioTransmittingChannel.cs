namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    /// <summary>
    /// Represents the audio transmitting channels for a CobraNet device, including options to specify a specific sub-channel or to mute audio output.
    /// </summary>
    public enum CobranetAudioTransmittingChannel
    {
        /// <summary>
        /// Zero mutes transmission, matching Silence in the receiving enum.
        /// </summary>
        Silence = 0,
        /// <summary>
        /// Each value equals the subchannel number, so SubChannel32 is 32, unlike the receiving
        /// enum, which is offset by 32.
        /// </summary>
        SubChannel1 = 1,
        SubChannel2 = 2,
        SubChannel3 = 3,
        SubChannel4 = 4,
        SubChannel5 = 5,
        SubChannel6 = 6,
        SubChannel7 = 7,
        SubChannel8 = 8,
        SubChannel9 = 9,
        SubChannel10 = 10,
        SubChannel11 = 11,
        SubChannel12 = 12,
        SubChannel13 = 13,
        SubChannel14 = 14,
        SubChannel15 = 15,
        SubChannel16 = 16,
        SubChannel17 = 17,
        SubChannel18 = 18,
        SubChannel19 = 19,
        SubChannel20 = 20,
        SubChannel21 = 21,
        SubChannel22 = 22,
        SubChannel23 = 23,
        SubChannel24 = 24,
        SubChannel25 = 25,
        SubChannel26 = 26,
        SubChannel27 = 27,
        SubChannel28 = 28,
        SubChannel29 = 29,
        SubChannel30 = 30,
        SubChannel31 = 31,
        SubChannel32 = 32
    }
}
