/*
 * States of recording a permanent message, contiguous from 0 to 9, stored as default int.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum AcsRecordPermanentMessageStateDescription
    {
        Kill = 0,
        AnnounceBusy = 1,
        AnnounceReady = 2,
        StartRecord = 3,
        RecordJustActive = 4,
        RecordActive = 5,
        SaveMessage = 6,
        WaitForDrpIdle = 7,
        AdjustRecordEnd = 8,
        SetInputGain = 9,
    }
}
