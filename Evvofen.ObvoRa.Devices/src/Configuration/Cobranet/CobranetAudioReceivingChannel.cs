namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet
{
    /// <summary>
    /// Defines named constants that represent selectable audio reception channels for CobraNet devices.
    /// </summary>
    /// <remarks>Each member of this enumeration corresponds to a specific subchannel or silence mode that
    /// can be configured for audio reception on a CobraNet interface. Use these values to specify which channel should
    /// be received or to mute audio reception entirely. The enumeration values are fixed and correspond to protocol
    /// identifiers used by CobraNet hardware. This enum supports a maximum of <c>32 subchannels</c>.</remarks>
    public enum CobranetAudioReceivingChannel
    {
        /// <summary>
        /// Zero mutes reception; subchannel values start at 33 so they do not overlap the range
        /// used by the transmitting enum.
        /// </summary>
        Silence = 0,
        /// <summary>
        /// Each value equals 32 plus the subchannel number, so SubChannel1 is 33 and SubChannel32
        /// is 64.
        /// </summary>
        SubChannel1 = 33,
        SubChannel2 = 34,
        SubChannel3 = 35,
        SubChannel4 = 36,
        SubChannel5 = 37,
        SubChannel6 = 38,
        SubChannel7 = 39,
        SubChannel8 = 40,
        SubChannel9 = 41,
        SubChannel10 = 42,
        SubChannel11 = 43,
        SubChannel12 = 44,
        SubChannel13 = 45,
        SubChannel14 = 46,
        SubChannel15 = 47,
        SubChannel16 = 48,
        SubChannel17 = 49,
        SubChannel18 = 50,
        SubChannel19 = 51,
        SubChannel20 = 52,
        SubChannel21 = 53,
        SubChannel22 = 54,
        SubChannel23 = 55,
        SubChannel24 = 56,
        SubChannel25 = 57,
        SubChannel26 = 58,
        SubChannel27 = 59,
        SubChannel28 = 60,
        SubChannel29 = 61,
        SubChannel30 = 62,
        SubChannel31 = 63,
        /// <summary>
        /// Last value, 64; there are no values beyond 32 subchannels.
        /// </summary>
        SubChannel32 = 64
    }
}
