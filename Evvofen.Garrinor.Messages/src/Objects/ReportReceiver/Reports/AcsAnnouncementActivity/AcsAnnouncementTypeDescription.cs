/*
 * Codes for the kinds of ACS announcement, numbered contiguously from 0 to 19. Unlike the
 * byte-backed state enums beside it, this one keeps the default int storage, and its default value
 * is TimeTalkPrerecordedAnnouncement.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AcsAnnouncementActivity
{
    public enum AcsAnnouncementTypeDescription
    {
        TimeTalkPrerecordedAnnouncement = 0,
        FasManagerPrerecordedAnnouncement = 1,
        TcasPrerecordedAnnouncement = 2,
        TcasLiveAnnouncement = 3,
        NetworkLiveAnnouncement = 4,
        NetworkPlayPrerecordedMessages = 5,
        PdrpMessages = 6,
        RecordPdrpMessages = 7,
        StopPdrpMessages = 8,
        TestAnnouncement = 9,
        TerminalZoneGroups = 10,
        EmergencyZoneGroups = 11,
        MultiAcsSlaveAnnouncement = 12,
        LocalZoneGroups = 13,
        PdrpCombinedZones = 14,
        FasMessages = 15,
        FasSequences = 16,
        EasMessages = 17,
        LiveEmergencyCombinedZoneGroups = 18,
        CombinedZoneGroups = 19,
    }
}
