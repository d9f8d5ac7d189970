/*
 * Byte codes for the states of playing a recorded ACS announcement, contiguous from 0 to 15. The
 * default value is Kill.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum AcsPlayRecordedStateDescription : byte
    {
        Kill = 0,
        GetBus = 1,
        LoadTakeList = 2,
        GetZones = 3,
        StartPlay = 4,
        PlayActive = 5,
        Pause = 6,
        WaitForPlayEnd = 7,
        SetOutputGain = 8,
        StopPlay = 9,
        ConnectZones = 10,
        ActivateZones = 11,
        ReleaseZones = 12,
        AnnounceReady = 13,
        TestForLockout = 14,
        CheckForRepeatCount = 15,
    }
}
