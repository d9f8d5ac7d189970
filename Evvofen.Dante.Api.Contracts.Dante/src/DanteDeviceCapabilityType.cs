/*
 * Lists device capability kinds with explicit values 0 through 32 and no gaps, 33 members in all.
 * It is not a Flags enum, so each value names exactly one capability, and a device reports several
 * through its list of DanteDeviceCapability entries. Because CanIdentify is 0, an unset Type on a
 * capability entry reads as CanIdentify. Changing an existing number would change the meaning of
 * any value already stored or sent as an integer.
 */
namespace Evvofen.Dante.Api.Contracts.Dante {
    public enum DanteDeviceCapabilityType {
        CanIdentify = 0,
        CanSystemReset = 1,
        HasWebserver = 2,
        CanSetSampleRate = 3,
        CanSetEncoding = 4,
        HasEdkBoard = 5,
        HasTftpClient = 6,
        HasNoExternalWordClock = 7,
        HasLeds = 8,
        CanSetPullups = 9,
        HasSerialPorts = 10,
        HasUnicastClocking = 11,
        HasManufacturerVersions = 12,
        HasSwitchRedundancy = 13,
        HasStaticIp = 14,
        HasMetering = 15,
        CanDisableLinkLocal = 16,
        HasHaRemote = 17,
        HasSwitchVlan = 18,
        HasAudioInterface = 19,
        CanSetPtpLogging = 20,
        CanDelayLinkLocal = 21,
        CanClearConfig = 22,
        CanGpioControl = 23,
        CanXModemUpgrade = 24,
        WillNotRebootAfterUpgrade = 25,
        SupportsAes67 = 26,
        CanLock = 27,
        HasNoRemoteLockReset = 28,
        HasDdp = 29,
        HasPb = 30,
        HasUser = 31,
        CanGetData = 32
    }
}
