/*
 * Byte codes for general ACS announcement states, contiguous from 0 to 19, with Kill (0) as the
 * default.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum AcsStateDescription : byte
    {
        Kill = 0,
        AnnounceBusy = 1,
        AnnounceReady = 2,
        StartRecord = 3,
        RecordJustActive = 4,
        RecordActive = 5,
        AnnounceHolding = 6,
        StartPlay = 7,
        PlayActive = 8,
        PlayExit = 9,
        AdjustRecordEnd = 10,
        SetInputGain = 11,
        SetOutputGain = 12,
        ConnectZones = 13,
        ActivateZones = 14,
        FreeZones = 15,
        /// <summary>
        /// The numbering switches to hex here but stays contiguous: 0x10 is 16 and 0x13 is 19.
        /// </summary>
        WaitForDrpIdle = 0x10,
        AnnounceChimeReady = 0x11,
        LoadChimeTake = 0x12,
        AppendRecord = 0x13,
    }
}
