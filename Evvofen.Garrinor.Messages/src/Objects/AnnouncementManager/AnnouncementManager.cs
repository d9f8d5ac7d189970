/*
 * Defines the AnnouncementManager message IDs and the byte-sized codes that go with them: a mute
 * bit mask, a response behavior, a relay action and a digital audio connection type. Every member
 * has an explicit value, so changing a number changes what every user of the enum sees. Each enum
 * has its own storage type: ushort for MessageID and byte for the rest.
 */
using System;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public enum MessageID : ushort
    {
        AnnouncementRequest         = 0x0001,
        AnnouncementReady           = 0x0101,
        EndAnnouncement             = 0x0002,
        AnnouncementComplete        = 0x0003,
        AnnouncementActiveStatus    = 0x0004,
        DigitalAudioConnectionRequest = 0x0021,
        ConnectionStatusRequest    = 0x0022,
        DigitalDeviceRelayRequest   = 0x0025,
        RelayStatusRequest          = 0x0026,
        DigitalDeviceInputStatusRequest = 0x0027,
    }

    /// <summary>
    /// Each member is one bit, so options combine with |. For example, MuteAllAux |
    /// StealthModeMonitoring is 0x41, and None (0) means no bit is set.
    /// </summary>
    [Flags]
    public enum MuteFlags : byte
    {
        None = 0x00,
        MuteAllAux = 0x01,
        MuteRoomPriorityInput = 0x02,
        CnRx1 = 0x04,                                   // on special hardware
        CnRx2 = 0x08,                                   // on special hardware
        CnRx3 = 0x10,                                   // on special hardware
        CnRx4 = 0x20,                                   // on special hardware
        StealthModeMonitoring = 0x40,   // mute microphone output but continue monitoring
        OnlyMuteWhileReceivingAudio = 0x80,     // on special hardware
    }

    /// <summary>
    /// Uses the same numbers as ResponseBehaviors (0, 1, 5), stored in a byte.
    /// </summary>
    public enum DigitalAudioConnectionResponseBehavior : byte
    {
        DoNotRespond = 0x00,
        ReturnResponse = 0x01,
        DelayedResponse = 0x05,
    }

    public enum RelayActionType : byte
    {
        DeEnergize = 0x00,
        Energize = 0x01,
        Pulse = 0x17,
    }


    /// <summary>
    /// Each Perm member is its plain counterpart with 0x80 added: 0x01 | 0x80 = 0x81 and 0x11 |
    /// 0x80 = 0x91. The destination members are the source members with 0x10 added.
    /// </summary>
    public enum DigitalAudioConnectionTypes : byte
    {
        DiscnctSrcFromTx = 0x00,
        CnctSrcToTx = 0x01,
        CnctSrcToTxPerm = 0x81,
        DiscnctDestFromRx = 0x10,
        CnctDestToRx = 0x11,
        CnctDestToRxPerm = 0x91
    }
}
