/*
 * Byte codes for the states of an ACS live announcement, contiguous from 0 to 16. Kill is 0, so an
 * unset field of this type reads as Kill.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum AcsLiveStateDescription : byte
    {
        Kill = 0,
        BusBusy = 1,
        ZonesBusy = 2,
        DirectAnnouncementReady = 3,
        DirectAnnouncementActive = 4,
        DirectAnnouncementExit = 5,
        SetInputDrpGain = 6,
        SetOutputDrpGain = 7,
        WaitForZoneConnect = 8,
        WaitForZonesFree = 9,
        LoadChime = 10,
        ChimeZonesBusy = 11,
        DirectAnnouncementChimeBusy = 12,
        StartPlayChimes = 13,
        WaitForZonesConnect = 14,
        ActivateZones = 15,
        PlayChimesActive = 16,
    }
}
