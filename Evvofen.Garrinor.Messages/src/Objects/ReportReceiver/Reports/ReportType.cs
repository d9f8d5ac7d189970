/*
 * Byte codes that identify report kinds. They run from 0x01 to 0x09 and then skip to 0x11 through
 * 0x14, so the codes in between have no member.
 */
namespace Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports
{
    public enum ReportType : byte
    {
        Faults = 0x01,
        TestResults = 0x02,
        AmbientCompensationProcessing = 0x03,
        AnnouncementActivity = 0x04,
        DeviceActivity = 0x05,
        AcsAnnouncementActivity = 0x06,
        Acs590FaultSet = 0x07,
        ButtonActivity = 0x08,
        FaultAlert = 0x09,

        MicSecurityActivity = 0x11, // 17
        FlightAnnouncementSystemDetails = 0x12, // 18
        FaultAlertRelays = 0x13, // 19
        FaultAlertAssignedRelays = 0x14 // 20
    }
}
