/*
 * Numeric message IDs for the AudioController object. Message classes such as SetDeviceID cast a
 * member to ushort for their MessageID property.
 */
namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Declared as int, but every value fits in a ushort, so those casts lose nothing.
    /// </summary>
    public enum MessageID : int
    {
        Initialize                  = 0x0001,
        DirectCommand               = 0x0002,
        RequestAudioNetworkBusUsage = 0x0004,
        ReleaseAudioNetworkBus      = 0x0005,
        AudioNetworkBusPreempted    = 0x0006,
        MicStationLogoutRequest     = 0x000e,
        MicStationLoginRequest      = 0x000f,
        TestAudioController         = 0x0100,
        GetTestData                 = 0x0103,
        SetDeviceID                 = 0x0111,
        GetDeviceID                 = 0x0112,
        SetMulticastControlGroup    = 0x0113,
        GetMulticastControlGroup    = 0x0114,
        SetDeviceAudioLevels        = 0x0115,
        GetDeviceAudioLevels        = 0x0116,
        SaveDspConfig               = 0x0121,
    }
}
